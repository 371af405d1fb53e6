/*
 * Drives a jeep by NavMeshAgent to its stop point, then fires hitscan shots at a target. Start
 * shows one of five riders and sets the route. A JeepLocation trigger calls ReachDestination,
 * which removes the agent, aims the jeep and, after a one-second coroutine, sets StartAttack.
 * FixedUpdate then raycasts from the LookAt child on a cooldown, dealing damage and spawning a
 * visual bullet. ManOnJeep clears StartAttack when its rider dies.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Jeep : MonoBehaviour {

    public enum Terrorist {Terrorist_1, Terrorist_2, Terrorist_3, Terrorist_4, Terrorist_5};
    public Terrorist terrorist;
    private GameObject TerroristsGO;
    private NavMeshAgent agent;
    public GameObject CarStopPostionGO,TargetGO;
    float CoolDownTime=0;
    public GameObject SniperBullet;
    private bool dead=false;
    private RaycastHit hit;
    private Ray ray;
    /// <summary>
    /// Child that sets the gun's aim: the ray and the bullets start at its position and travel
    /// along its forward axis.
    /// </summary>
    private GameObject LookAtGO;

    private AudioClip MachineGunFireSound;
    private AudioSource AS;
    private GameObject Audio;
    private GameObject Flash;
    public bool StartAttack = false;

    void OnEnable(){
        // Reruns setup on every enable; Unity also calls Start once, so the first activation runs
        // the setup twice.
        Start ();
    }
    
    void Start(){
        if (!GetComponent<AudioSource> ()) {
            gameObject.AddComponent (typeof(AudioSource));
        }
        AS = GetComponent<AudioSource> ();
        Audio = GameObject.Find ("Audio");
        AS.loop = false;
        AS.volume = .3f;
        MachineGunFireSound = Audio.GetComponent<AudioSounds> ().MachineGunFire;
        Flash = (transform.FindChild ("MuzzleFlash")).gameObject;
        LookAtGO = (transform.FindChild ("LookAt")).gameObject;
        // After this loop TerroristsGO holds child "4", not the chosen rider, so later code uses
        // only its parent.
        for (int i = 0; i < 5; i++) {
            TerroristsGO = (transform.FindChild ("Terrorists").FindChild (i.ToString ())).gameObject;
            if (terrorist == (Terrorist)i) {
                TerroristsGO.SetActive (true);
            } else {
                TerroristsGO.SetActive (false);
            }
        }
        agent = GetComponent<NavMeshAgent> ();
        transform.LookAt (CarStopPostionGO.transform.position);
        agent.SetDestination (CarStopPostionGO.transform.position);
        agent.speed = 4.5f;
    }
    
    public void ReachDestination(GameObject triggerLocation){
        // Calls from any other trigger object are ignored; only the assigned stop point halts the
        // jeep.
        if (triggerLocation.Equals (CarStopPostionGO)) {
            if (agent)
                Destroy (agent);
            // Keeping the jeep's own height in the target point turns it only around the vertical
            // axis.
            transform.LookAt (new Vector3 (TargetGO.transform.position.x, transform.position.y, TargetGO.transform.position.z));
            LookAtGO.transform.LookAt (TargetGO.transform.position);
            StartCoroutine (WaitForOneSec ());
            TerroristsGO.transform.parent.FindChild(((int) terrorist).ToString()).gameObject.GetComponent<ManOnJeep> ().Fire ();
        }
    }

    IEnumerator WaitForOneSec(){
        yield return new WaitForSeconds(1);
        LookAtGO.transform.LookAt (TargetGO.transform.position);
        StartAttack = true;
    }
    public void StopCar(){
        if (agent && agent.hasPath)
           agent.Stop ();
    }

    void FixedUpdate () {
        if (StartAttack) {
            CoolDownTime -= Time.deltaTime;
            // Example: with a 0.02 s fixed step, a reset to 0.5 gives a shot about every 26 steps.
            if (CoolDownTime < 0) {
                ray.direction = LookAtGO.transform.forward;
                ray.origin = LookAtGO.transform.position;
                // Hitscan up to 1000 units, so the damage below does not depend on the spawned
                // bullet.
                Physics.Raycast (ray, out hit, 1000);
                if (hit.collider) {
                    // Only the first matching health component is hit: player and human lose 5,
                    // other objects lose 2.
                    if (hit.collider.gameObject.GetComponent<HealthOfPlayer> ()) {
                        hit.collider.gameObject.GetComponent<HealthOfPlayer> ().decrease (5);
                    } else if (hit.collider.gameObject.GetComponent<HealthOfHuman> ()) {
                        hit.collider.gameObject.GetComponent<HealthOfHuman> ().decrease (5);
                    } else if (hit.collider.gameObject.GetComponent<HealthOfObject> ()) {
                        hit.collider.gameObject.GetComponent<HealthOfObject> ().decrease (2);
                    }
                    // The bullet is only visual: it is moved to the aim point, pushed along the
                    // aim and removed after 5 seconds.
                    GameObject bullet = (GameObject)Instantiate (SniperBullet, transform.position, Quaternion.identity);
                    if (!bullet.GetComponent<Rigidbody> ())
                        bullet.AddComponent (typeof(Rigidbody));
                    bullet.transform.position = new Vector3 (LookAtGO.transform.position.x, LookAtGO.transform.position.y, LookAtGO.transform.position.z);
                    bullet.GetComponent<Rigidbody> ().AddForce (LookAtGO.transform.forward * 5000);
                    bullet.transform.forward = LookAtGO.transform.forward;
                    AS.clip = MachineGunFireSound;
                    AS.Play ();
                    Destroy (bullet, 5);
                    // The flash stays on for one step, because the next step is under cooldown and
                    // turns it off.
                    Flash.GetComponent<MeshRenderer> ().enabled = true;
                }
                CoolDownTime = .5f;
            } else {
                Flash.GetComponent<MeshRenderer> ().enabled = false;
            }
        }
        Debug.DrawRay (ray.origin, ray.direction * 100, Color.red);
    }
}
