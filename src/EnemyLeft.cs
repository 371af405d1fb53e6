using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the remaining enemy count every frame.
/// </summary>
public class EnemyLeft : MonoBehaviour {

    Counter C;

	// Use this for initialization
	void Start () {
        C = GameObject.Find("Counter").GetComponent<Counter>();
    }
	
	// Update is called once per frame
	void Update () {
        this.gameObject.GetComponent<Text>().text = C.Enemy.ToString(); 
	}
}
