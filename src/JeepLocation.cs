/*
 * Trigger zone that passes itself to ReachDestination for any entering object that has a Jeep.
 */
using UnityEngine;

public class JeepLocation : MonoBehaviour {

	void OnTriggerEnter (Collider C){
            if (C.gameObject.GetComponent <Jeep> ()) {
                C.gameObject.GetComponent <Jeep> ().ReachDestination (this.gameObject);
            }

    }
}
