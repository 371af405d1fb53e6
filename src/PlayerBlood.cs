/*
 * Flashes a blood image at full alpha and fades it out over one second when showBlood is called;
 * the image starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBlood : MonoBehaviour {

	// Use this for initialization
	void Start () {
        this.GetComponent<Image>().CrossFadeAlpha(0.0f, 0.0f, false);	
	}
	public void showBlood()
    {
        this.GetComponent<Image>().CrossFadeAlpha(1.0f, 0.0f, true);
        this.GetComponent<Image>().CrossFadeAlpha(0.0f, 1.0f, false);
    }
}
