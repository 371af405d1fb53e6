using UnityEngine;

public class ExampleScene : MonoBehaviour {
	
	public GameObject[] objectTypes;

	// Creates new objects.  This simply creates a new object of a random type from a list and places it at a random location within a set of prefedefined (x,y,z) constraints.
	public void SpawnObject(){
		// The integer Random.Range excludes its max, so i is a valid index.
		int i = Random.Range(0,objectTypes.Length);
		// With integer bounds, x falls in -100..39, and y and z fall in -100..99.
		Instantiate (objectTypes [i], new Vector3 (Random.Range (-100, 40), Random.Range (-100, 100), Random.Range (-100, 100)),Quaternion.identity);
	}

	// Update is called once per frame, this is setup to allow you to move the object forward/backward, side-to-side, and rotate it independently using the WASD, spacebar, left alt and arrow keys.
	void Update () {
		// Each key pair gives -1, 0 or 1, halved to 0.5 local units per frame, so speed depends on
		// frame rate.
		transform.Translate(Vector3.up*((Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0))/2);
		transform.Translate(Vector3.right*((Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0))/2);
		transform.Translate(Vector3.forward*((Input.GetKey(KeyCode.Space) ? 1 : 0) - (Input.GetKey(KeyCode.LeftAlt) ? 1 : 0))/2);
		// Rotation is 1 degree per frame per held key.
		transform.Rotate(Vector3.up*((Input.GetKey(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKey(KeyCode.LeftArrow) ? 1 : 0)));
		transform.Rotate(Vector3.right*((Input.GetKey(KeyCode.DownArrow) ? 1 : 0) - (Input.GetKey(KeyCode.UpArrow) ? 1 : 0)));
	}
}
