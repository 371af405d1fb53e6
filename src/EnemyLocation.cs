/*
 * Passes any object tagged Enemy that enters this trigger to its Enemy component's HitTarget.
 */
using UnityEngine;

public class EnemyLocation : MonoBehaviour {

    void OnTriggerEnter(Collider C)
    {
        if (C.gameObject.CompareTag("Enemy"))
        {
            C.gameObject.GetComponent<Enemy>().HitTarget(gameObject);
        }
    }
}
