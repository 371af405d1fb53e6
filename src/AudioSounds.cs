/*
 * Holds editor-assigned audio clips that other components fetch from the object named Audio.
 */
using UnityEngine;

public class AudioSounds : MonoBehaviour {

    public AudioClip RifleFire, SniperFire, SmgFire, RocketFire,MachineGunFire,Pain,Explosion,SlowMotionStart;
}
