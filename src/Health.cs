using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a radial or filled health bar image.
/// </summary>
public class Health : MonoBehaviour {

    Counter C;
    public float health;

    // Use this for initialization
    void Start () {
        C = GameObject.Find("Counter").GetComponent<Counter>();
    }
	
	// Update is called once per frame
	void Update () {
        health = C.GetHealth();
        // Health is on a 0 to 100 scale, so 50 gives a fill of 0.5.
        this.gameObject.GetComponent<Image>().fillAmount = health /100f;

    }
}
