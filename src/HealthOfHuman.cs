/*
 * Tracks hit points for a child object of a character, starting at 100. At zero or below it calls
 * die on the parent's GunMan or StandingMajor, and on the Player it reports health to Counter.
 */
using UnityEngine;

public class HealthOfHuman : MonoBehaviour {
    public int health;
    private Counter C;

	void Start () {
        health = 100;
        if (GameObject.Find("Counter"))
        {
            C = GameObject.Find("Counter").GetComponent<Counter>();
        }
	}

    public void decrease(int damage)
    {
        health = health - damage;
        // Every hit at or below zero calls die again; GunMan.die ignores repeats through its dead
        // flag.
        if(health <= 0)
        {
            if (transform.parent.GetComponent<GunMan>())
            {
                transform.parent.GetComponent<GunMan>().die();
            }
            else if (transform.parent.GetComponent<StandingMajor>())
            {
                transform.parent.GetComponent<StandingMajor>().die();
            }
        }
        if (gameObject.CompareTag("Player"))
        {
            C.SetHealth(health);
        }
    }
}
