using UnityEngine;

public class Postioning : MonoBehaviour {

	public Vector3 position;

	// Use this for initialization
	void Start () {
        // The offset is applied once, in world axes, relative to where the object was placed.
        transform.position = transform.position + position;
	}
}
