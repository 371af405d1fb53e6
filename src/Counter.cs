/*
 * Holds the level's shared state: health, enemies left, terrorist and bomber counts, and bullets.
 * It reports losses and wins to the GameManager it finds in Start. Kills lower the type counts,
 * but only the type named by EnemyType also lowers Enemy, and Enemy reaching zero is the win.
 */
using UnityEngine;

public class Counter : MonoBehaviour {

    private GameManager GM;
    private int health;
    public int Enemy;
    public char EnemyType = ' ';
    public int Terrorist;
    public int SuicideBomber;
    public int Bullets;

    //desired distance for player to remain isolated from the enemy; a level's setup overrides it
    public int enemyAlertDistance = 15;

    /// <summary>
    /// A value of zero or below ends the game and is stored as 0, so health never reads negative.
    /// </summary>
    public void SetHealth(int data)
    {
        this.health = data;
        if (health <= 0)
        {
            GM.gameOver();
            health = 0;
        }
    }

    public int GetHealth()
    {
        return this.health;
    }

    public void EnemyDie()
    {
        Enemy--;

        if (Enemy <= 0)
        {
            GM.gameWin();
        }
    }
    
    public void ShootTerrorist()
    {
        Terrorist--;

        // GameManager sets EnemyType per level; with 'T', each terrorist kill also lowers Enemy,
        // e.g. from 4 to 3.
        if (EnemyType == 'T')
        {
            EnemyDie();
        }
    }

    public void ShootSuicideBomber()
    {
        SuicideBomber--;

        if (EnemyType == 'S')
        {
            EnemyDie();
        }
    }

    public void MissShoot()
    {
        Bullets--;
        if (Bullets <= 0)
        {
            GM.gameOver();
        }
    }

    public void BombBlast()
    {
        GM.gameOver();
    }

    public void EnemyReachedPoint()
    {
        GM.gameOver();
    }

    public void EnemyBlastPoint()
    {
        GM.gameOver();
    }

    public void ShootAlliance()
    {
        GM.gameOver();
    }

    public int GetEnemyAlertDistance()
    {
        return enemyAlertDistance;
    }

	// Use this for initialization
	void Start () {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        health = 100;
    }
}
