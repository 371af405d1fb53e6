/*
 * Animates a jeep rider's firing and death; dying happens once, and it also stops its jeep's
 * attack and records the kill on the scene's Counter.
 */
using UnityEngine;

public class ManOnJeep : MonoBehaviour {
    private bool dead=false;
    private Counter C;


	public void Fire(){
		gameObject.GetComponent<Animator> ().SetBool ("Fire", true);
    }

    public void Die() {
        if (!dead)
        {
            dead = true;
            gameObject.GetComponent<Animator>().SetBool("Fire", false);
            gameObject.GetComponent<Animator>().SetBool("Die", true);
            Destroy(gameObject, 5);
            // The grandparent is the Jeep, because riders sit under its Terrorists child.
            transform.parent.parent.GetComponent<Jeep> ().StartAttack = false;
            transform.parent.parent.GetComponent <Jeep> ().StopCar ();
            C.ShootTerrorist();
        }
    }

    void Start() {
        if (GameObject.Find("Counter"))
        {
            C = GameObject.Find("Counter").GetComponent<Counter>();
        }
    }
}
