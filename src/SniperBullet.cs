/*
 * Visual bullet that removes itself on its first collision.
 */
using UnityEngine;

public class SniperBullet : MonoBehaviour {

    void OnCollisionEnter(Collision C)
    {
        Destroy(this.gameObject);
    }
}
