/*
 * Handles a one-time death for this figure: it calls Counter.ShootAlliance, sets the Die animation
 * and destroys the object after 5 seconds.
 */
using UnityEngine;

public class StandingMajor : MonoBehaviour
{
    private Counter C;
    private bool dead = false;

    void OnEnable()
    {
        Start();
    }

    void Start()
    {
        if (GameObject.Find("Counter"))
        {
            C = GameObject.Find("Counter").GetComponent<Counter>();
        }
    }

    public void die()
    {
        if (!dead)
        {
            dead = true;
            C.ShootAlliance();
            gameObject.GetComponent<Animator>().SetBool("Die", true);
            Destroy(this.gameObject, 5);
        }
    }
}
