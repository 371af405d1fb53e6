/*
 * Drives a bomber that runs on a NavMeshAgent to its target and blows up there. Start collects
 * every HealthOfHuman and HealthOfObject in the scene and sets up the explosion sound. It then
 * runs to the target once, or re-aims every second at a moving target. A TerroristLocation trigger
 * calls reachDestination, which starts the blast once. A shot calls Die instead, and the shared
 * dead flag lets only one of the two report a kill to Counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Terrorist2 : MonoBehaviour
{

    private bool dead = false;
    private NavMeshAgent agent;
    public GameObject SuicideBomberTarget;
    public bool suicidePlaceChanges;
    public GameObject Explosion;
    public HealthOfHuman[] Humans;
    public HealthOfObject[] Objects;
    public GameObject Player;
    Counter C;
    private AudioClip ExplosionSound;
    private AudioSource AS;
    private GameObject Audio;

    void OnEnable()
    { 
        Start();
    }
    // Use this for initialization
    void Start()
    {
        // Collected only here, so objects created later aren't hit by the blast; destroyed ones
        // are skipped by the null checks below.
        Humans = FindObjectsOfType(typeof(HealthOfHuman)) as HealthOfHuman[];
        Objects = FindObjectsOfType(typeof(HealthOfObject)) as HealthOfObject[];

        // Adds an AudioSource when missing, so the explosion sound can play from this object.
        if (!GetComponent<AudioSource>())
        {
            gameObject.AddComponent(typeof(AudioSource));
        }

        AS = GetComponent<AudioSource>();
        AS.volume = 1f;
        Audio = GameObject.Find("Audio");
        AS.loop = false;
        ExplosionSound = Audio.GetComponent<AudioSounds>().Explosion;

        Player = GameObject.FindGameObjectWithTag("Player").gameObject;
        C = GameObject.Find("Counter").GetComponent<Counter>();
        agent = GetComponent<NavMeshAgent>();
        if (suicidePlaceChanges)
        {
            InvokeRepeating("SuicideBomberChangePlacesStart", 0, 1);
        }
        else
        {
            Run(SuicideBomberTarget.transform.position);
        }
    }

    void Run(Vector3 position)
    {
        // Turns toward the target's x and z.
        this.transform.LookAt(new Vector3(position.x, 5, position.z));
        agent.SetDestination(position);
        agent.speed = 2;
        gameObject.GetComponent<Animator>().SetBool("Run", true);
    }

    void SuicideBomberChangePlacesStart()
    {
        if (gameObject.activeInHierarchy)
        {
            if (dead)
            {
                CancelInvoke();
            }
            else
            {
                Run(SuicideBomberTarget.transform.position);
            }
        }
        else
        {
            CancelInvoke();
        }
    }

    /// <summary>
    /// Keeps the blast from starting again if the trigger fires a second time.
    /// </summary>
    bool reached = false;
    public void reachDestination(GameObject triggerLocation)
    {
        if (triggerLocation.Equals(SuicideBomberTarget) && !reached)
        {
            reached = true;
            StartCoroutine(ReachDestination());
        }
    }
    float dist;
    IEnumerator ReachDestination()
    {
        if (agent && agent.hasPath)
        {
            agent.Stop();
        }
        gameObject.GetComponent<Animator>().SetBool("Blast", true);
        // Waits for the fractional part of the current state's normalized time, taken as seconds;
        // 2.4 gives 0.4 seconds.
        yield return new WaitForSeconds(gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime % 1);
        // Shot during the wait, the bomber has died and been counted: there is no blast.
        if (dead)
        {
            yield break;
        }
        dead = true;
        gameObject.GetComponent<Animator>().SetBool("Die", true);
        GameObject exp = (GameObject)Instantiate(Explosion, transform.position, Quaternion.identity);
        AS.clip = ExplosionSound;
        AS.Play();
        // A blast counts as a terrorist down, just as a shot does, so Enemy still falls when
        // EnemyType is 'T'.
        C.ShootTerrorist();
        Destroy(exp, 5);
        Destroy(gameObject, 8);
        // Within 10 units, humans take 100 damage, objects take 20 and the player takes 80.
        for (int i = 0; i < Humans.Length; i++)
        {
            if (Humans[i])
            {
                dist = Vector3.Distance(transform.position, Humans[i].gameObject.transform.position);
                if (dist < 10)
                {
                    Humans[i].GetComponent<HealthOfHuman>().decrease(100);
                }
            }
        }

        for (int i = 0; i < Objects.Length; i++)
        {
            if (Objects[i])
            {
                dist = Vector3.Distance(transform.position, Objects[i].gameObject.transform.position);
                if (dist < 10)
                {
                    Objects[i].GetComponent<HealthOfObject>().decrease(20);
                }
            }
        }
        dist = Vector3.Distance(transform.position, Player.transform.position);
        if (dist < 10)
        {
            Player.GetComponent<HealthOfPlayer>().decrease(80);
        }
    }

    /// <summary>
    /// The dead check keeps a bomber that already blew up or was shot from being counted twice.
    /// </summary>
    public void Die()
    {
        if (!dead)
        {
            dead = true;
            if (agent && agent.hasPath)
            {
                agent.Stop();
            }
            gameObject.GetComponent<Animator>().SetBool("Die", true);
            C.ShootTerrorist();
            Destroy(gameObject, 5);
        }
    }
}
