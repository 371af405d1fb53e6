/*
 * Gives a damageable object hit points, 100 when left at zero in the editor. The first hit
 * reaching zero spawns Smoking and, three seconds later, calls EnemyBlastPoint.
 */
using UnityEngine;
using System.Collections;

public class HealthOfObject : MonoBehaviour {

	public int health;
	private Counter C;
    public GameObject Smoking;
    private bool destroy;

	void Start () {
        if (health == 0)
        {
            health = 100;
        }
		if (GameObject.Find("Counter"))
		{
			C = GameObject.Find("Counter").GetComponent<Counter>();
		}
	}

	public void decrease(int damage)
	{
		health = health - damage;
		// The destroy latch stops later hits from spawning more smoke.
		if(health <= 0 && !destroy)
		{
            destroy = true;
            Instantiate(Smoking, transform.position, Quaternion.identity);
            StartCoroutine(GameOver());

		}
	}
    IEnumerator GameOver()
	{
		yield return new WaitForSeconds(3);
		C.EnemyBlastPoint();
	}
}
