/*
 * Passes an entering collider to the controller on its parent object. It tries GunMan, then
 * Terrorist2, then HelicopterPassenger, and calls reachDestination on the first one found.
 * Colliders with no parent are ignored.
 */
using UnityEngine;

public class TerroristLocation : MonoBehaviour {
    

    void OnTriggerEnter(Collider C)
    {
        if (C.gameObject.transform.parent)
        {
            if (C.gameObject.transform.parent.gameObject.GetComponent<GunMan>())
            {
                C.gameObject.transform.parent.gameObject.GetComponent<GunMan>().reachDestination(gameObject);
            }
            else if (C.gameObject.transform.parent.gameObject.GetComponent<Terrorist2>())
            {
                C.gameObject.transform.parent.gameObject.GetComponent<Terrorist2>().reachDestination(gameObject);
            }
            else if (C.gameObject.transform.parent.gameObject.GetComponent<HelicopterPassenger>())
            {
                C.gameObject.transform.parent.gameObject.GetComponent<HelicopterPassenger>().reachDestination(gameObject);
            }
        }
    }
}
