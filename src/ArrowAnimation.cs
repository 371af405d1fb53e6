/*
 * Loops the clip named Arrow, and starts it again whenever the object is enabled.
 */
using UnityEngine;

public class ArrowAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
        this.GetComponent<Animation>().CrossFade("Arrow", 0.3f);
        this.GetComponent<Animation>().wrapMode = WrapMode.Loop;
    }

    void OnEnable()
    {
        Start();
    }
}
