/*
 * Sends a character to HelicopterPoint at agent speed 2 on start and on each enable. Any reached
 * trigger removes the character, and the point too when it is HelicopterPoint. Being shot plays
 * the death animation, reports an allied loss to Counter and removes the character after five
 * seconds.
 */
using UnityEngine;

public class HelicopterPassenger : MonoBehaviour {
    private Counter C;
    private bool dead;
    private NavMeshAgent agent;
    public GameObject HelicopterPoint;
    private void OnEnable()
    {
        Start();
    }

    void Start()
    {
        if (GameObject.Find("Counter"))
        {
            C = GameObject.Find("Counter").GetComponent<Counter>();
        }

        agent = GetComponent<NavMeshAgent>();

        transform.LookAt(new Vector3(HelicopterPoint.transform.position.x, gameObject.transform.position.y + 1, HelicopterPoint.transform.position.z));
        agent.speed = 2f;
        agent.SetDestination(HelicopterPoint.transform.position);
    }
    public void reachDestination (GameObject triggerLocation)
    {
        if (triggerLocation.Equals(HelicopterPoint))
        {
            Destroy(HelicopterPoint);
        }
        Destroy(gameObject);
    }

    public void die()
    {
        // The dead flag makes repeated hits count only one loss.
        if (!dead)
        {
            dead = true;
            // Stops the agent only while it is still following a path.
            if (agent && agent.hasPath)
            {
                agent.Stop();
            }
            C.ShootAlliance();
            gameObject.GetComponent<Animator>().SetBool("Die", true);
            Destroy(gameObject, 5);
        }
    }
}
