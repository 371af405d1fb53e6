/*
 * Makes a rocket explode on first contact: it spawns an explosion object kept for 3 seconds and
 * destroys the rocket. Start loads the explosion clip from the Audio object.
 */
using UnityEngine;

public class RocketBullet : MonoBehaviour
{
    public GameObject Explosion;
    private AudioClip ExplosionSound;
    private AudioSource AS;
    private GameObject Audio;

    void OnCollisionEnter(Collision C)
    {
        GameObject obj;
        obj = (GameObject)Instantiate(Explosion, transform.position, Quaternion.identity);
        Destroy(obj, 3);
        // Destroy takes effect at the end of the frame, so transform.position can still be read
        // below.
        Destroy(this.gameObject);
        // Played at the rocket's place on its own object, so the sound outlives the rocket.
        AudioSource.PlayClipAtPoint(ExplosionSound, transform.position, AS.volume);
    }

    void Start() {
        if (!GetComponent<AudioSource>()) {
            gameObject.AddComponent(typeof(AudioSource));
        }
        AS = GetComponent<AudioSource>();
        Audio = GameObject.Find("Audio");
        AS.loop = false;
        AS.volume = 1;
        ExplosionSound = Audio.GetComponent<AudioSounds>().Explosion;
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        GameObject obj;
        obj = (GameObject)Instantiate(Explosion, transform.position, Quaternion.identity);
        Destroy(obj, 3);
        // The same explosion on character-controller contact, but without the sound.
        Destroy(this.gameObject);
    }
}
