/*
 * Tracks the player's health from 100. Each hit shows the blood effect, subtracts the damage,
 * reports the value to Counter when tagged Player and plays the pain clip from the Audio object.
 */
using UnityEngine;

public class HealthOfPlayer : MonoBehaviour {

    private AudioClip PainSound;
    private AudioSource AS;
    private GameObject Audio;

    public GameObject playerBlood;
    private Counter C;
    public int health;
    /// <summary>
    /// Needs objects named PlayerBlood, Counter and Audio in the scene, since each is used without
    /// a presence check.
    /// </summary>
    void Start () {
        playerBlood = GameObject.Find("PlayerBlood").gameObject;
        health = 100;
        C = GameObject.Find("Counter").GetComponent<Counter>();

        if (!GetComponent<AudioSource>())
        {
            gameObject.AddComponent(typeof(AudioSource));
        }
        AS = GetComponent<AudioSource>();
        Audio = GameObject.Find("Audio");

        AS.loop = false;
        AS.volume = 1F;

        PainSound = Audio.GetComponent<AudioSounds>().Pain;
    }

    public void decrease(int damage)
    {
        playerBlood.GetComponent<PlayerBlood>().showBlood();

        // Health is not clamped: 10 minus an RPG hit of 100 reports -90.
        health = health - damage;
        if (gameObject.CompareTag("Player"))
        {
            C.SetHealth(health);
        }

        AS.clip = PainSound;
        AS.Play();
    }
}
