/*
 * Drives an armed character that walks or crawls to a set position and then shoots. Start, which
 * OnEnable also runs, wires up the audio clips, the player and Counter. It shows only the chosen
 * gun model and sends the NavMeshAgent toward AssassinPosition. Reaching that position, or an
 * Alert, leads to Firing, which removes the agent, plays a fire animation and, a second later,
 * aims LookAtGO and sets StartAttack. FixedUpdate then shoots on a random cooldown, raycasting
 * from LookAtGO and damaging the first health component it hits, until die sets dead.
 */
using UnityEngine;
using System.Collections;
using System;
using Random = UnityEngine.Random;

public class GunMan : MonoBehaviour
{
    public enum Gun { Rifle, Sniper, RPG, SMG }
    public enum WalkOrCrawl { Walk, Crawl}
    /// <summary>
    /// Assigned only when an object named Counter exists; die and Loser use it, so scenes with this
    /// component need one.
    /// </summary>
    private Counter C;
    private GameObject Player;
    /// <summary>
    /// Latched by the first accepted Alert and never cleared here, so any later alert does nothing.
    /// </summary>
    private bool alert = false;
    /// <summary>
    /// Set once by die; it stops Alert, the delayed alert shot and FixedUpdate shooting.
    /// </summary>
    private bool dead = false;
    /// <summary>
    /// hit and ray are kept between physics steps; ray also feeds the debug line drawn every
    /// FixedUpdate.
    /// </summary>
    private RaycastHit hit;
    private Ray ray;
    /// <summary>
    /// When set, reaching AssassinPosition also reports to Counter three seconds later through
    /// Loser.
    /// </summary>
    public bool OnReachGameOver;
    /// <summary>
    /// Set by WaitForOneSec one second after Firing; until then FixedUpdate does not shoot.
    /// </summary>
    private bool StartAttack;
    /// <summary>
    /// Starts at zero, so the first FixedUpdate after StartAttack drops below zero and shoots at
    /// once; each expiry then resets it to a random delay.
    /// </summary>
    private float CoolDownTime;
    /// <summary>
    /// MuzzleFlash child of the active gun; its MeshRenderer is shown on a shot and hidden on the
    /// next step that does not shoot.
    /// </summary>
    private GameObject Flash;
    private float flashTime = 0.5f;
    private bool lookAtPlayer;
    private bool lookAtPerson;
    /// <summary>
    /// Child of Flash named LookAtGameobject. After aiming it is moved under this object, and its
    /// position and forward give the ray and the projectile direction.
    /// </summary>
    private GameObject LookAtGO;
    /// <summary>
    /// Destroyed by Firing, so movement ends for good once the character starts shooting.
    /// </summary>
    private NavMeshAgent agent;
    public bool NotAlertable;
    /// <summary>
    /// When false, neither FixedUpdate nor the delayed alert shot fires, though the fire animation
    /// and aiming still run.
    /// </summary>
    public bool enemyShootAvailable = true;
    public GameObject RifleGunGO, SniperGunGO, RPGGunGO, SMGGunGO;
    public GameObject SniperBullet, RocketBullet;
    public GameObject AssassinPosition;
    public GameObject AssassinTarget;
    public Gun gun;
    public WalkOrCrawl walkOrCrawl;

    private AudioClip RifleFireSound, SmgFireSound, SniperFireSound, RocketFireSound;
    private AudioSource AS;
    private GameObject Audio;

    /// <summary>
    /// Reruns the whole setup on every enable. On the first enable Unity calls OnEnable before
    /// Start, so setup runs twice; the AudioSource check keeps it to one source.
    /// </summary>
    private void OnEnable()
    {
        Start();
    }


    void Start()
    {
        if (!GetComponent<AudioSource>())
        {
            gameObject.AddComponent(typeof(AudioSource));
        }

        AS = GetComponent<AudioSource>();
        Audio = GameObject.Find("Audio");

        // There is one non-looping source, so each shot's Play restarts it with the current gun's
        // clip and cuts off the previous shot.
        AS.loop = false;
        AS.volume = 0.4F;

        RifleFireSound = Audio.GetComponent<AudioSounds>().RifleFire;
        SmgFireSound = Audio.GetComponent<AudioSounds>().SmgFire;
        SniperFireSound = Audio.GetComponent<AudioSounds>().SniperFire;
        RocketFireSound = Audio.GetComponent<AudioSounds>().RocketFire;

        Player = GameObject.FindWithTag("Player");
        if (GameObject.Find("Counter"))
        {
            C = GameObject.Find("Counter").GetComponent<Counter>();
        }

        agent = GetComponent<NavMeshAgent>();

        // All four models are hidden first so that only the one matching gun ends up active; the
        // pose methods then place that model.
        RPGGunGO.SetActive(false);
        RifleGunGO.SetActive(false);
        SniperGunGO.SetActive(false);
        SMGGunGO.SetActive(false);
        GunIdlePostion();
        if (walkOrCrawl == WalkOrCrawl.Crawl)
        {
            GunCrawlPostion();
        }else{
            GunWalkPostion();
        }


        if(gun == Gun.RPG)
        {
            RPGGunGO.SetActive(true);
            // FindChild matches a direct child by name, so each gun model needs a MuzzleFlash
            // child, which in turn needs a LookAtGameobject child.
            Flash = RPGGunGO.transform.FindChild("MuzzleFlash").gameObject;
        }else if(gun == Gun.Sniper)
        {
            SniperGunGO.SetActive(true);
            Flash = SniperGunGO.transform.FindChild("MuzzleFlash").gameObject;
        }else if(gun == Gun.SMG)
        {
            SMGGunGO.SetActive(true);
            Flash = SMGGunGO.transform.FindChild("MuzzleFlash").gameObject;
        }else // Rifle
        {
            RifleGunGO.SetActive(true);
            Flash = RifleGunGO.transform.FindChild("MuzzleFlash").gameObject;
        }
        LookAtGO = Flash.transform.FindChild("LookAtGameobject").gameObject;

        // RPG carriers always walk whatever walkOrCrawl says; the rifle, sniper and SMG follow the
        // setting.
        if(gun == Gun.Rifle || gun == Gun.Sniper || gun == Gun.SMG)
        {
            if (walkOrCrawl == WalkOrCrawl.Crawl)
            {
                Crawl(AssassinPosition.transform.position);
            }
            else
            {
                Walk(AssassinPosition.transform.position);
            }
        }
        else // RPG(walk only)
        {
            Walk(AssassinPosition.transform.position);
        }
    }


    /// <summary>
    /// Acts only when the reached trigger is AssassinPosition. It sets the look flags, fires at
    /// AssassinTarget, or at the player for an Enemy with no target, and then destroys
    /// AssassinPosition so the point is used once. If the player exists but is not the target, both
    /// flags keep their values.
    /// </summary>
    public void reachDestination(GameObject triggerLocation)
    {
        if (triggerLocation.Equals(AssassinPosition))
        {
            if (Player)
            {
                if (Player.Equals(AssassinTarget))
                {
                    lookAtPerson = false;
                    lookAtPlayer = true;
                }
            }
            else
            {
                lookAtPerson = true;
                lookAtPlayer = false;
            }


            if (AssassinTarget)
            {
                // Aims at the child named mixamorig:Hips when the target has one, otherwise at the
                // target's own position.
                if (AssassinTarget.transform.FindChild("mixamorig:Hips"))
                {
                    Firing(AssassinTarget.transform.FindChild("mixamorig:Hips").position);
                }else
                {
                    Firing(AssassinTarget.transform.position);
                }
            }
            else if (gameObject.CompareTag("Enemy"))
            {
                lookAtPerson = false;
                lookAtPlayer = true;
                Firing(Player.transform.position);
            }
            if (OnReachGameOver)
            {
                StartCoroutine(Loser());
            }
            Destroy(AssassinPosition);
        }
    }


    /// <summary>
    /// Reports to Counter three seconds after arrival; dead is not checked here.
    /// </summary>
    IEnumerator Loser()
    {
        yield return new WaitForSeconds(3);

        C.EnemyReachedPoint();
    }

    /// <summary>
    /// Crawl uses speed 1 and the Crawl animator flag; Walk sets Walk and uses speed 1 for the RPG
    /// and 1.5 for the other guns. Both turn toward the destination first.
    /// </summary>
    void Crawl(Vector3 position)
    {
        GunCrawlPostion();
        gameObject.GetComponent<Animator>().SetBool("Crawl", true);
        // The target's height is replaced by this object's height plus one, so the body turns
        // mostly about the vertical axis. For example, a point 10 units away leaves the character
        // tilted about 5.7 degrees above level.
        transform.LookAt(new Vector3(position.x, gameObject.transform.position.y + 1, position.z));
        agent.speed = 1f;
        agent.SetDestination(position);
    }
    void Walk(Vector3 position)
    {
        GunWalkPostion();
        gameObject.GetComponent<Animator>().SetBool("Walk", true);
        transform.LookAt(new Vector3(position.x, gameObject.transform.position.y + 1, position.z));
        if(gun == Gun.RPG)
        {
            agent.speed = 1f;
        }else{
            agent.speed = 1.5f;
        }
        agent.SetDestination(position);
    }


    /// <summary>
    /// Switches the character into shooting: it sets the firing pose, destroys the agent, faces the
    /// point and sets the animator flag for the gun, then waits a second. Rifle and SMG use Fire, a
    /// crawling sniper uses Fire, a standing sniper uses SniperFire and the RPG uses RpgFire.
    /// </summary>
    public void Firing(Vector3 position)
    {
        GunFiringPostion();
        // Unity's null check on the destroyed agent lets a second Firing call, such as an Alert
        // after reaching the position, skip the Destroy.
        if (agent)
        {
            Destroy(agent);
        }
        transform.LookAt(new Vector3(position.x,gameObject.transform.position.y + 1,position.z));
        if(gun == Gun.Rifle || gun == Gun.SMG)
        {
            gameObject.GetComponent<Animator>().SetBool("Fire", true);
        }else if(gun == Gun.Sniper)
        {
            if (walkOrCrawl == WalkOrCrawl.Crawl)
            {
                gameObject.GetComponent<Animator>().SetBool("Fire", true);
            }else{
                gameObject.GetComponent<Animator>().SetBool("SniperFire", true);
            }
        }else if(gun == Gun.RPG)
        {
            gameObject.GetComponent<Animator>().SetBool("RpgFire", true);
        }

        StartCoroutine(WaitForOneSec(position));
    }


    /// <summary>
    /// position was captured when Firing ran, so a player who has moved since is aimed at where
    /// they stood then.
    /// </summary>
    IEnumerator WaitForOneSec(Vector3 position)
    {
        yield return new WaitForSeconds(1);
        transform.LookAt(new Vector3(position.x, gameObject.transform.position.y + 1, position.z));
        // LookAtGO aims at the full point, height included, unlike the body turn.
        LookAtGO.transform.LookAt(position);
        // With the character as parent, the aim no longer follows the gun model's animated
        // movement.
        LookAtGO.transform.parent = gameObject.transform;
        StartAttack = true;
    }


    /// <summary>
    /// Ignored when NotAlertable is set, when already alerted or when dead. It schedules a shot
    /// only while lookAtPlayer is false.
    /// </summary>
    public void Alert()
    {
        if (!NotAlertable)
        {
            if (!alert && !dead)
            {
                alert = true;
                if (!lookAtPlayer)
                {
                    lookAtPlayer = true;
                    lookAtPerson = false;
                    StartCoroutine("EnemyAlert");
                }
            }
        }
    }

    IEnumerator EnemyAlert()
    {
        // Integer Random.Range excludes its upper bound, so the delay is 1, 2 or 3 seconds.
        yield return new WaitForSeconds(Random.Range(1, 4));
        if (enemyShootAvailable && !dead)
        {
            Firing(Player.transform.position);
        }
    }


    /// <summary>
    /// Runs once, guarded by dead. It halts the agent if it still exists and has a path, plays Die,
    /// removes the object five seconds later and reports the kill to Counter by tag; any other tag
    /// reports nothing.
    /// </summary>
    public void die()
    {
        if (!dead)
        {
            dead = true;
            // After Firing the agent is destroyed, and Unity's overloaded null test makes this
            // condition false.
            if (agent && agent.hasPath)
            {
                agent.Stop();
            }

            gameObject.GetComponent<Animator>().SetBool("Die", true);
            Destroy(gameObject, 5);
            if (gameObject.CompareTag("Enemy"))
            {
                C.ShootTerrorist();
            }else if (gameObject.CompareTag("Alliance"))
            {
                C.ShootAlliance();
            }
        }
    }


    /// <summary>
    /// Shooting loop on the physics step. While shooting is allowed, attacking and alive, it counts
    /// CoolDownTime down; once that drops below zero it casts a 1000-unit ray from LookAtGO and
    /// fires on a hit. The cooldown resets after every expiry, even when the ray hit nothing.
    /// </summary>
    private void FixedUpdate()
    {
        if (enemyShootAvailable)
        {
            if (StartAttack)
            {
                if (!dead)
                {
                    // Inside FixedUpdate, Time.deltaTime returns the fixed step, 0.02 s by
                    // default, so a 2-second cooldown lasts about 100 steps.
                    CoolDownTime -= Time.deltaTime;
                    if (CoolDownTime < 0)
                    {
                        ray.direction = LookAtGO.transform.forward;
                        ray.origin = LookAtGO.transform.position;
                        Physics.Raycast(ray, out hit, 1000);

                        if (hit.collider)
                        {
                            // The RPG and sniper also launch a projectile along LookAtGO's
                            // forward, adding a Rigidbody if the prefab has none, and remove it
                            // after five seconds. The damage below comes from the ray hit.
                            if(gun == Gun.RPG)
                            {
                                GameObject rocket = (GameObject)Instantiate(RocketBullet, transform.position, Quaternion.identity);
                                if (!rocket.GetComponent<Rigidbody>())
                                {
                                    rocket.AddComponent(typeof(Rigidbody));
                                }
                                rocket.transform.position = new Vector3(LookAtGO.transform.position.x, LookAtGO.transform.position.y, LookAtGO.transform.position.z);
                                rocket.GetComponent<Rigidbody>().AddForce(LookAtGO.transform.forward * 10000);
                                rocket.transform.forward = LookAtGO.transform.forward;
                                Destroy(rocket, 5);
                            }else if(gun == Gun.Sniper)
                            {
                                GameObject bullet = (GameObject)Instantiate(SniperBullet, transform.position, Quaternion.identity);
                                if (!bullet.GetComponent<Rigidbody>())
                                {
                                    bullet.AddComponent(typeof(Rigidbody));
                                }
                                bullet.transform.position = new Vector3(LookAtGO.transform.position.x, LookAtGO.transform.position.y, LookAtGO.transform.position.z);
                                bullet.GetComponent<Rigidbody>().AddForce(LookAtGO.transform.forward * 5000);
                                bullet.transform.forward = LookAtGO.transform.forward;
                                Destroy(bullet, 5);
                            }

                            // Damage per ray hit goes to the first component found in the order
                            // player, human, object: rifle 5/5/1, sniper 20/20/2, RPG 100/100/20,
                            // SMG 4/4/1. A collider with none of these takes no damage but still
                            // shows the flash.
                            if(gun == Gun.Rifle)
                            {
                                AS.clip = RifleFireSound;
                                AS.Play();

                                if (hit.collider.gameObject.GetComponent<HealthOfPlayer>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfPlayer>().decrease(5);
                                }
                                else if (hit.collider.gameObject.GetComponent<HealthOfHuman>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfHuman>().decrease(5);
                                }
                                else if (hit.collider.gameObject.GetComponent<HealthOfObject>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfObject>().decrease(1);
                                }
                            }else if(gun == Gun.Sniper)
                            {
                                AS.clip = SniperFireSound;
                                AS.Play();

                                if (hit.collider.gameObject.GetComponent<HealthOfPlayer>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfPlayer>().decrease(20);
                                }
                                else if (hit.collider.gameObject.GetComponent<HealthOfHuman>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfHuman>().decrease(20);
                                }
                                else if (hit.collider.gameObject.GetComponent<HealthOfObject>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfObject>().decrease(2);
                                }
                            }else if(gun == Gun.RPG)
                            {
                                AS.clip = RocketFireSound;
                                AS.Play();

                                if (hit.collider.gameObject.GetComponent<HealthOfPlayer>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfPlayer>().decrease(100);
                                }
                                else if (hit.collider.gameObject.GetComponent<HealthOfHuman>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfHuman>().decrease(100);
                                }
                                else if (hit.collider.gameObject.GetComponent<HealthOfObject>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfObject>().decrease(20);
                                }
                            }else if(gun == Gun.SMG)
                            {
                                AS.clip = SmgFireSound;
                                AS.Play();

                                if (hit.collider.gameObject.GetComponent<HealthOfPlayer>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfPlayer>().decrease(4);
                                }
                                else if (hit.collider.gameObject.GetComponent<HealthOfHuman>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfHuman>().decrease(4);
                                }
                                else if (hit.collider.gameObject.GetComponent<HealthOfObject>())
                                {
                                    hit.collider.gameObject.GetComponent<HealthOfObject>().decrease(1);
                                }
                            }

                            // Shown only on the step that shoots, then hidden on the next one, so
                            // the flash lasts one physics step.
                            Flash.GetComponent<MeshRenderer>().enabled = true;
                        }
                        // Float Random.Range includes both ends, so the delay is 3.5 to 4.5 s for
                        // the sniper, 5.5 to 6.5 s for the RPG and 1.5 to 2.5 s for the rifle and
                        // SMG.
                        if(gun == Gun.Sniper)
                        {
                            CoolDownTime = Random.Range(35f, 45f) / 10f;
                        }else if(gun == Gun.RPG)
                        {
                            CoolDownTime = Random.Range(55f, 65f) / 10f;
                        }else
                        {
                            CoolDownTime = Random.Range(15f, 25f) / 10f;
                        }
                    }
                    else
                    {
                        Flash.GetComponent<MeshRenderer>().enabled = false;
                    }
                }
            }
        }
        // Draws the last cast ray in the Scene view, 100 units long, while the cast itself reaches
        // 1000.
        Debug.DrawRay(ray.origin, ray.direction * 100, Color.red);
    }

    /// <summary>
    /// The pose methods set the active gun's local position and rotation relative to its parent.
    /// Idle and Walk use the same values; Crawl matches them except for the SMG's last angle and
    /// leaves the RPG untouched.
    /// </summary>
    void GunIdlePostion()
    {
        if(gun == Gun.RPG)
        {
            RPGGunGO.transform.localPosition = new Vector3(-0.0566f, 0.1889f, 0.0641f);
            RPGGunGO.transform.localEulerAngles = new Vector3(251.903f, 62.80499f, 34.76199f);
        }else if(gun == Gun.Sniper)
        {
            SniperGunGO.transform.localPosition = new Vector3(0.035f, 0.275f, -0.022f);
            SniperGunGO.transform.localEulerAngles = new Vector3(103.772f, -143.576f, -63.896f);
        }else if(gun == Gun.SMG)
        {
            SMGGunGO.transform.localPosition = new Vector3(-0.0435f, 0.1245f, 0.0331f);
            SMGGunGO.transform.localEulerAngles = new Vector3(173.082f, -264.452f, -355.356f);
        }else // Rifle
        {
            RifleGunGO.transform.localPosition = new Vector3(0.031f, -0.057f, 0.055f);
            RifleGunGO.transform.localEulerAngles = new Vector3(104.981f, -121.277f, -36.89301f);
        }
    }


    void GunWalkPostion()
    {
        if(gun == Gun.RPG)
        {
            RPGGunGO.transform.localPosition = new Vector3(-0.0566f, 0.1889f, 0.0641f);
            RPGGunGO.transform.localEulerAngles = new Vector3(251.903f, 62.80499f, 34.76199f);
        }else if(gun == Gun.Sniper)
        {
            SniperGunGO.transform.localPosition = new Vector3(0.035f, 0.275f, -0.022f);
            SniperGunGO.transform.localEulerAngles = new Vector3(103.772f, -143.576f, -63.896f);
        }else if(gun == Gun.SMG)
        {
            SMGGunGO.transform.localPosition = new Vector3(-0.0435f, 0.1245f, 0.0331f);
            SMGGunGO.transform.localEulerAngles = new Vector3(173.082f, -264.452f, -355.356f);
        }else // Rifle
        {
            RifleGunGO.transform.localPosition = new Vector3(0.031f, -0.057f, 0.055f);
            RifleGunGO.transform.localEulerAngles = new Vector3(104.981f, -121.277f, -36.89301f);
        }
    }

    void GunCrawlPostion()
    {
        if(gun == Gun.RPG)
        {
        }else if(gun == Gun.Sniper)
        {
            SniperGunGO.transform.localPosition = new Vector3(0.035f, 0.275f, -0.022f);
            SniperGunGO.transform.localEulerAngles = new Vector3(103.772f, -143.576f, -63.896f);
        }else if(gun == Gun.SMG)
        {
            SMGGunGO.transform.localPosition = new Vector3(-0.0435f, 0.1245f, 0.0331f);
            SMGGunGO.transform.localEulerAngles = new Vector3(173.082f, -264.452f, -344f);
        }else // Rifle
        {
            RifleGunGO.transform.localPosition = new Vector3(0.031f, -0.057f, 0.055f);
            RifleGunGO.transform.localEulerAngles = new Vector3(104.981f, -121.277f, -36.89301f);
        }
    }

    /// <summary>
    /// Only the sniper has distinct crawl and standing firing poses; the SMG and rifle set the same
    /// pose in both branches, and the RPG is left where it was.
    /// </summary>
    void GunFiringPostion()
    {
        if(gun == Gun.RPG)
        {
        }else if(gun == Gun.Sniper)
        {
            if(walkOrCrawl == WalkOrCrawl.Crawl)
            {
                SniperGunGO.transform.localPosition = new Vector3(0.026f, 0.284f, 0.027f);
                SniperGunGO.transform.localEulerAngles = new Vector3(97.905f, -160.316f, -78.91199f);
            }else
            {
                SniperGunGO.transform.localPosition = new Vector3(0.057f, 0.297f, 0.027f);
                SniperGunGO.transform.localEulerAngles = new Vector3(93.93701f, -42.52899f, 39.28f);
            }
        }else if(gun == Gun.SMG)
        {
            if(walkOrCrawl == WalkOrCrawl.Crawl)
            {
                SMGGunGO.transform.localPosition = new Vector3(-0.0435f, 0.1245f, 0.0331f);
                SMGGunGO.transform.localEulerAngles = new Vector3(173.082f, -264.452f, -355.489f);
            }else
            {
                SMGGunGO.transform.localPosition = new Vector3(-0.0435f, 0.1245f, 0.0331f);
                SMGGunGO.transform.localEulerAngles = new Vector3(173.082f, -264.452f, -355.489f);
            }
        }else // Rifle
        {
            if(walkOrCrawl == WalkOrCrawl.Crawl)
            {
                RifleGunGO.transform.localPosition = new Vector3(0.031f, -0.057f, 0.055f);
                RifleGunGO.transform.localEulerAngles = new Vector3(102.08f, -91.23901f, -7.287994f);
            }else
            {
                RifleGunGO.transform.localPosition = new Vector3(0.031f, -0.057f, 0.055f);
                RifleGunGO.transform.localEulerAngles = new Vector3(102.08f, -91.23901f, -7.287994f);
            }
        }
    }
}
