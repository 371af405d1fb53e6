/*
 * Drives a NavMeshAgent character whose role comes from its tag. Pedestrians and cars follow
 * waypoints, a suicide bomber heads for its spot, drug dealers meet to pass a briefcase, and a
 * boss walks to a spot to smoke. Start picks the first move for the role. Trigger objects then
 * call reachDestination on arrival, which chooses the next step. Alert, die and bombDie break in
 * from outside. The alert and dead flags make the animation coroutines quit after each wait, so
 * they don't overwrite a flee or a death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AICharacters : MonoBehaviour
{

    public bool run;
    public GameObject[] locations;
    public bool repeatLocations;
    public GameObject safeLocation;
    /// <summary>
    /// Index of the waypoint to head for after the current one; it is always one past the waypoint
    /// last targeted.
    /// </summary>
    private int nextLocation;

    public GameObject SucideSpot;
    public bool suicidePlaceChanges;
    public GameObject Explosion;

    public GameObject MeetingSpot;
    public GameObject MeetingWithThisPerson;
    public GameObject MeetingWithThisPersonHand;
    public bool ObjectSupplier;
    private NavMeshAgent agent;
    public bool Briefcase;
    public GameObject BriefcaseGO;

    public GameObject BossSpot;
    public GameObject Cigarette;

    /// <summary>
    /// Set by Alert; once true, the coroutines stop after their current wait and pedestrians ignore
    /// their route triggers.
    /// </summary>
    bool alert = false;
    /// <summary>
    /// Set on death; it stops the coroutines, ends the repeating bomber update and keeps die from
    /// running twice.
    /// </summary>
    bool dead = false;

    /// <summary>
    /// Shared game counter, found by the object name "Counter" in Start; the bomber's blast reports
    /// to it.
    /// </summary>
    Counter C;

    /// <summary>
    /// Reruns the setup each time the object is enabled, so a reactivated character starts its
    /// route again from the first waypoint.
    /// </summary>
    void OnEnable()
    {
        Start();
    }

    // Use this for initialization
    void Start()
    {
        C = GameObject.Find("Counter").GetComponent<Counter>();

        agent = GetComponent<NavMeshAgent>();
        // A non-empty waypoint list takes priority over every other role; characters with no
        // waypoints fall through to the tag checks below.
        if (locations.Length > 0)
        {
            nextLocation = 0;
            if (this.gameObject.CompareTag("Pedestrian"))
            {
                if (run)
                {
                    Run(locations[nextLocation].transform.position);
                    // Set after Run, which sets 3.5, so a running pedestrian moves at 2.5.
                    agent.speed = 2.5f;
                }
                else
                {
                    Walk(locations[nextLocation].transform.position);
                }
            }
            else if (this.gameObject.CompareTag("Car"))
            {
                Move(locations[nextLocation].transform.position);
            }
            // The character now heads for waypoint 0, and nextLocation is 1 for its arrival there.
            nextLocation++;
        }
        else if (this.gameObject.CompareTag("SuicideBomber"))
        {
            if (suicidePlaceChanges)
            {
                // Reissues the run every second from now, so the bomber follows a spot that moves;
                // SuicidePlace ends the repeat.
                InvokeRepeating("SuicidePlace", 0, 1);
            }
            else
            {
                Run(SucideSpot.transform.position);
            }
        }
        else if (this.gameObject.CompareTag("DrugDealer"))
        {
            // With a small stopping distance and autoBraking off, the dealer walks into the
            // meeting spot at full speed and halts within 0.5 units.
            agent.stoppingDistance = 0.5f;
            agent.autoBraking = false;
            Walk(MeetingSpot.transform.position);
        }
        else if (this.gameObject.CompareTag("Boss"))
        {
            agent.stoppingDistance = 0.8f;
            if (Cigarette)
            {
                Cigarette.SetActive(false);
            }
            agent.autoBraking = false;
            Walk(BossSpot.transform.position);
        }
        else
        {
            Idle();
        }
    }

    /// <summary>
    /// Plays the handover clips in turn for the dealer who receives the briefcase, then walks it to
    /// safeLocation; after each clip it quits if the character was alerted or killed meanwhile.
    /// </summary>
    IEnumerator RecieveObject()
    {
        GetComponent<Animation>().wrapMode = WrapMode.Once;
        GetComponent<Animation>().CrossFade("GiveBriefcase", 0.3f);
        yield return new WaitForSeconds(GetComponent<Animation>().GetClip("GiveBriefcase").length);
        if (alert || dead)
        {
            yield break;
        }
        GetComponent<Animation>().CrossFade("TakeBriefcase", 0.3f);
        yield return new WaitForSeconds(GetComponent<Animation>().GetClip("TakeBriefcase").length);
        if (alert || dead)
        {
            yield break;
        }
        // The agent was stopped when the meeting began, so it must be resumed or the walk below
        // would not move it.
        agent.Resume();
        Walk(safeLocation.transform.position);
    }

    /// <summary>
    /// Same sequence for the supplier, who moves BriefcaseGO into the partner's hand once the give
    /// clip ends.
    /// </summary>
    IEnumerator GiveObject()
    {
        GetComponent<Animation>().wrapMode = WrapMode.Once;
        GetComponent<Animation>().CrossFade("GiveBriefcase", 0.3f);
        yield return new WaitForSeconds(GetComponent<Animation>().GetClip("GiveBriefcase").length);
        
        if (alert || dead)
        {
            yield break;
        }
        // Reparented to the partner's hand, so the briefcase follows the receiver from here on;
        // the local position and angles below are set relative to that hand.
        BriefcaseGO.transform.parent = null;
        BriefcaseGO.transform.parent = MeetingWithThisPersonHand.transform;


        BriefcaseGO.transform.localPosition = new Vector3(-0.041f, 0.104f, -0.002f);
        BriefcaseGO.transform.localEulerAngles = new Vector3(36.889f, 57.65f, 195.563f);
        // The supplier then walks without the briefcase walk.
        Briefcase = false;
        GetComponent<Animation>().CrossFade("TakeBriefcase", 0.3f);
        yield return new WaitForSeconds(GetComponent<Animation>().GetClip("TakeBriefcase").length);

        if (alert || dead)
        {
            yield break;
        }
        agent.Resume();
        Walk(safeLocation.transform.position);
    }

    /// <summary>
    /// Faces the target, loops the running clip and sets speed 3.5; callers that want another speed
    /// set it after this call.
    /// </summary>
    void Run(Vector3 position)
    {
        this.transform.LookAt(position);
        GetComponent<Animation>().wrapMode = WrapMode.Loop;
        GetComponent<Animation>().CrossFade("C_Running", 0.3f);
        agent.speed = 3.5f;
        agent.SetDestination(position);
    }

    /// <summary>
    /// Cars play no clip; they just face the target and drive at speed 4.
    /// </summary>
    void Move(Vector3 position)
    {
        this.transform.LookAt(position);
        agent.speed = 4;
        agent.SetDestination(position);
    }

    /// <summary>
    /// The speed depends on Briefcase: 1.5 with the briefcase clip and 2 otherwise, so a dealer who
    /// has just received the case walks slower.
    /// </summary>
    void Walk(Vector3 position)
    {
        this.transform.LookAt(position);
        GetComponent<Animation>().wrapMode = WrapMode.Loop;
        if (Briefcase)
        {
            GetComponent<Animation>().CrossFade("Briefcase_Walking", 0.3f);
            agent.speed = 1.5f;
        }
        else
        {
            GetComponent<Animation>().CrossFade("C_Walking", 0.3f);
            agent.speed = 2;
        }
        agent.SetDestination(position);
    }

    //lot of idle possibilities
    public void Idle()
    {
        string[] idles = new string[] { "P_Idle_1", "P_Idle_2", "P_Idle_3", "P_Idle_4" };

        GetComponent<Animation>().wrapMode = WrapMode.Loop;
        // With Briefcase set, the briefcase idle clip plays instead of a random one of the four.
        if (Briefcase)
        {
            GetComponent<Animation>().CrossFade("Briefcase", 0.3f);
        }
        else
        {
            // The int overload of Random.Range excludes its max, so the index stays in range.
            GetComponent<Animation>().CrossFade(idles[Mathf.CeilToInt(Random.Range(0, idles.Length))], 0.3f);
        }
    }

    public void Smoking()
    {
        GetComponent<Animation>().wrapMode = WrapMode.Once;
        GetComponent<Animation>().CrossFade("Smoking", 0.3f);
        StartCoroutine("SmokingLoop");
    }

    /// <summary>
    /// Shows the cigarette and holds the agent still. It plays the start clip once, then the loop
    /// clip for six of its lengths, then the end clip, and the boss then walks to safeLocation.
    /// After each wait it checks the alert and dead flags.
    /// </summary>
    IEnumerator SmokingLoop()
    {
        Cigarette.SetActive(true);
        agent.Stop();
        yield return new WaitForSeconds(GetComponent<Animation>().GetClip("Smoking").length);
        if (alert || dead)
        {
            yield break;
        }
        GetComponent<Animation>().wrapMode = WrapMode.Loop;
        GetComponent<Animation>().CrossFade("SmokingLoop", 0.3f);
        yield return new WaitForSeconds((GetComponent<Animation>().GetClip("SmokingLoop").length)*6);
        if (alert || dead)
        {
            yield break;
        }
        GetComponent<Animation>().wrapMode = WrapMode.Once;
        GetComponent<Animation>().CrossFade("SmokingEnd", 0.3f);
        // Detached and given a Rigidbody so it falls away from the hand under physics; it is
        // destroyed 5 seconds later.
        Cigarette.transform.parent = null;
        Cigarette.AddComponent(typeof(Rigidbody));
        Destroy(Cigarette, 5);
        yield return new WaitForSeconds(GetComponent<Animation>().GetClip("SmokingEnd").length);
        if (alert || dead)
        {
            yield break;
        }
        agent.Resume();
        Walk(safeLocation.transform.position);
    }

    /// <summary>
    /// Only plays the death clip and halts the agent; setting the flags and destroying the object
    /// are left to callers.
    /// </summary>
    void Die()
    {
        GetComponent<Animation>().wrapMode = WrapMode.Once;
        GetComponent<Animation>().CrossFade("C_Death_2", 0.3f);

        agent.Stop();
    }

    int CurrentLocation()
    {
        if (nextLocation == 0)
        {
            return 4;
        }
        else
        {
            // For a nonzero nextLocation this is the waypoint the character was last sent to, e.g.
            // 2 gives 1.
            return nextLocation - 1;
        }
    }

    /// <summary>
    /// Called each second by InvokeRepeating. CancelInvoke ends the repeat once the bomber is dead
    /// or inactive in the hierarchy; otherwise the run is re-aimed at the spot's current position.
    /// </summary>
    void SuicidePlace()
    {
        if (gameObject.activeInHierarchy)
        {
            if (dead)
            {
                CancelInvoke();
            }
            else
            {
                Run(SucideSpot.transform.position);
            }
        }
        else
        {
            CancelInvoke();
        }
    }

    /// <summary>
    /// Called by AILocation when this character enters a trigger. The reaction depends on the tag
    /// and on whether the trigger is the one this character is heading for, so passing through
    /// other triggers does nothing.
    /// </summary>
    public void reachDestination(GameObject triggerLocation)
    {
        if (this.gameObject.CompareTag("Pedestrian") || this.gameObject.CompareTag("Car"))
        {
            // With three locations and nextLocation 2, the character is heading for locations[1],
            // so only that trigger counts.
            if (triggerLocation.Equals(locations[CurrentLocation()]))
            {
                if (this.gameObject.CompareTag("Pedestrian"))
                {
                    if (!alert && !dead)
                    {
                        // A route of one waypoint just stops there and idles.
                        if (locations.Length > 1)
                        {
                            // Past the last waypoint the route loops with repeatLocations, and
                            // without it the route has ended: the pedestrian stops and idles there.
                            if (nextLocation > locations.Length - 1)
                            {
                                if (repeatLocations)
                                {
                                    nextLocation = 0;
                                }
                                else
                                {
                                    agent.Stop();
                                    Idle();
                                    return;
                                }
                            }

                            Walk(locations[nextLocation].transform.position);
                            nextLocation++;
                        }
                        else
                        {
                            agent.Stop();
                            if (!this.gameObject.CompareTag("Car"))
                            {
                                Idle();
                            }
                        }
                    }
                }
                else if (this.gameObject.CompareTag("Car"))
                {
                    // Cars always loop: with 3 locations, nextLocation goes from 3 back to 0 and
                    // the car drives to the first waypoint again.
                    if (nextLocation > locations.Length - 1)
                    {
                        nextLocation = 0;
                    }

                    Move(locations[nextLocation].transform.position);
                    nextLocation++;
                }
            }
        }
        else if (this.gameObject.CompareTag("SuicideBomber"))
        {
            if (triggerLocation.Equals(SucideSpot))
            {
                // Marked dead first, so the repeating SuicidePlace call cancels itself at its next
                // tick.
                dead = true;
                // BombBlast ends the game as a loss.
                C.BombBlast();

                GameObject exp = (GameObject)Instantiate(Explosion, transform.position, Quaternion.identity);
                Destroy(exp, 5);
                Die();
                Destroy(gameObject, 8);
                // Every pedestrian within 4 units dies through bombDie, even one that is already
                // fleeing.
                GameObject[] pedestrianList = GameObject.FindGameObjectsWithTag("Pedestrian");
                for (int i = 0; i < pedestrianList.Length; i++)
                {
                    float dist = Vector3.Distance(transform.position, pedestrianList[i].transform.position);
                    if (dist < 4)
                    {
                        pedestrianList[i].GetComponent<AICharacters>().bombDie();
                    }
                }
            }
        }
        else if (this.gameObject.CompareTag("DrugDealer"))
        {
            if (triggerLocation.Equals(MeetingSpot))
            {
                transform.LookAt(MeetingWithThisPerson.transform.position);
                Idle();
                agent.Stop();
                
                transform.LookAt(MeetingWithThisPerson.transform.position);
                // The supplier gives and the other dealer receives. The receiver's Briefcase flag
                // is set now, so its later Walk and Idle use the briefcase clips.
                if (ObjectSupplier)
                {
                    StartCoroutine("GiveObject");
                }
                else
                {
                    StartCoroutine("RecieveObject");
                    Briefcase = true;
                }
            }
        }
        else if (this.gameObject.CompareTag("Boss"))
        {
            if (triggerLocation.Equals(BossSpot))
            {
                // The boss smokes only when a cigarette object is assigned; otherwise it just
                // idles at the spot.
                agent.Stop();
                if (Cigarette)
                {
                    Smoking();
                }
                else
                {
                    Idle();
                }
            }
        }
    }

    /// <summary>
    /// Bombers, cars, the dead and characters with no safeLocation ignore the alert. Resume undoes
    /// any earlier Stop, and setting alert makes pending coroutines quit.
    /// </summary>
    public void Alert()
    {
        if (!dead && !this.gameObject.CompareTag("SuicideBomber") && !this.gameObject.CompareTag("Car") && safeLocation)
        {
            alert = true;
            agent.Resume();
            Run(safeLocation.transform.position);
        }

    }

    /// <summary>
    /// Cars ignore it, and the dead check blocks a second death; the object is destroyed 5 seconds
    /// later, after the death clip.
    /// </summary>
    public void die()
    {
        if (!this.gameObject.CompareTag("Car"))
        {
            if (!dead)
            {
                dead = true;
                Die();
                Destroy(gameObject, 5);
            }
        }
    }

    /// <summary>
    /// Unlike die, it makes no tag or dead check, so the blast kills any character it reaches.
    /// </summary>
    public void bombDie()
    {
        dead = true;
        Die();
        Destroy(gameObject, 5);
    }
}
