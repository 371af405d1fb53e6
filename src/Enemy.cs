using UnityEngine;

/// <summary>
/// An enemy that reaches its target loses the game, as a gunman's OnReachGameOver does.
/// </summary>
public class Enemy : MonoBehaviour {

    public void HitTarget(GameObject target)
    {
        GameObject.Find("Counter").GetComponent<Counter>().EnemyReachedPoint();
    }
}
