using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a random death clip on a corpse, then removes it.
/// </summary>
public class EnemyAnimation : MonoBehaviour {

    Animation ani;

    // Use this for initialization
    void Start () {
        ani = this.GetComponent<Animation>();
        string[] animationPlayed = new string[] { "C_Death_1", "C_Death_2", "C_Death_3" };
        // The int overload of Random.Range excludes its max, so the index stays in range.
        ani.Play(animationPlayed[Mathf.CeilToInt(Random.Range(0, animationPlayed.Length))]);
        StartCoroutine("WaitFor5Seconds");
    }

    IEnumerator WaitFor5Seconds()
    {
        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }
}
