/*
 * Sets up each level and runs the ending. Start finds the Counter, Fading and ManageScene objects
 * by name and resets health and bullets. It then loads the level's enemy counts into Counter,
 * using the number in the scene name. Counter calls gameOver or gameWin, and the first call starts
 * WaitForFade. WaitForFade zooms out, blanks the player screen, fades out, switches to the win or
 * loss screen and fades back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public bool GameOver = false;
    public bool GameWin = false;

    Counter C;
    Fading fade;
    ManageScene manageScene;
    private bool statusGameOver = false;

    // Use this for initialization
    void Start () {
        C = GameObject.Find("Counter").GetComponent<Counter>();
        fade = GameObject.Find("Fade").GetComponent<Fading>();
        manageScene = GameObject.Find("ManageScene").GetComponent<ManageScene>();
        C.SetHealth(100);
        C.Bullets = 100;

        string levelName = SceneManager.GetActiveScene().name;
        // Skips the first five characters of the scene name and parses the rest, so "10" after
        // those five gives level 10. A rest that isn't a number throws, and levels outside 1 to 10
        // leave Counter's values as they are.
        levelSetting(int.Parse(levelName.Substring(5)));
    }

    void OnEnable()
    {
        Start();
    }

    IEnumerator win()
    {
        yield return new WaitForSeconds(3);
        C.SetHealth(0);
    }

    /// <summary>
    /// Each level sets the counted enemy type, how many enemies must die to win and the alert
    /// distance; levels 7, 9 and 10 also hide a fence object if it is present.
    /// </summary>
    void levelSetting(int level)
    {
        if(level == 1)
        {
            C.EnemyType = 'T';
            C.Enemy = 4;
            C.Terrorist = 4;
            C.enemyAlertDistance = 5;
        }
        else if(level == 2)
        {
            C.EnemyType = 'T';
            C.Enemy = 8;
            C.Terrorist = 8;
            C.enemyAlertDistance = 2;
        }
        else if (level == 3)
        {
            C.EnemyType = 'T';
            C.Enemy = 6;
            C.Terrorist = 6;
            C.enemyAlertDistance = 10;
        }
        else if (level == 4)
        {
            C.EnemyType = 'T';
            C.Enemy = 6;
            C.Terrorist = 6;
            C.enemyAlertDistance = 10;
        }
        else if (level == 5)
        {
            C.EnemyType = 'T';
            C.Enemy = 6;
            C.Terrorist = 6;
            C.enemyAlertDistance = 10;
        }
        else if (level == 6)
        {
            C.EnemyType = 'T';
            C.Enemy = 8;
            C.Terrorist = 8;
            C.enemyAlertDistance = 5;
        }
        else if (level == 7)
        {
            if (GameObject.Find("Wire_Fence2 (7)_combined"))
            {
                GameObject.Find("Wire_Fence2 (7)_combined").SetActive(false);
            }
            C.EnemyType = 'T';
            C.Enemy = 7;
            C.Terrorist = 7;
            C.enemyAlertDistance = 5;
        }
        else if (level == 8)
        {
            C.EnemyType = 'T';
            C.Enemy = 9;
            C.Terrorist = 9;
            C.enemyAlertDistance = 5;
        }
        else if (level == 9)
        {
            if (GameObject.Find("Wire_Fence2 (7)_combined"))
            {
                GameObject.Find("Wire_Fence2 (7)_combined").SetActive(false);
            }
            C.EnemyType = 'T';
            C.Enemy = 9;
            C.Terrorist = 9;
            C.enemyAlertDistance = 1; //for level 9 where player starts right after guard
        }
        else if (level == 10)
        {
            if (GameObject.Find("Wire_Fence2 (7)_combined"))
            {
                GameObject.Find("Wire_Fence2 (7)_combined").SetActive(false);
            }
            C.EnemyType = 'T';
            C.Enemy = 9;
            C.Terrorist = 9;
            C.enemyAlertDistance = 10;
        }
    }

    /// <summary>
    /// The flag lets only the first loss or win start the fade sequence.
    /// </summary>
    public void gameOver()
    {
        if (!statusGameOver)
        {
            StartCoroutine("WaitForFade", "loss");
        }
        statusGameOver = true;
    }

    /// <summary>
    /// A win also skips the sequence once a loss or win has begun, and sets the flag itself.
    /// </summary>
    public void gameWin()
    {
        if (!statusGameOver)
        {
            StartCoroutine("WaitForFade", "win");
        }
        statusGameOver = true;
    }

    /// <summary>
    /// Waits 1 second, zooms out, waits 2 seconds, turns off the player screen, then fades out.
    /// fadeSpeed must be positive for the fade waits to end; 0.5 gives two seconds each way.
    /// </summary>
    IEnumerator WaitForFade(string status)
    {
        yield return new WaitForSeconds(1);
        manageScene.zoomOut();
        yield return new WaitForSeconds(2);
        manageScene.playerScreenOff();
        // BeginFade returns fadeSpeed, so a full fade takes 1/fadeSpeed seconds.
        float fadeTime = 1 / fade.BeginFade(1); // Fade Out
        yield return new WaitForSeconds(fadeTime);
        // The win or loss screen is switched in while the fade texture fully covers the view.
        if (status == "win")
        {
            manageScene.gameWin();
        }
        else
        {
            manageScene.gameOver();
        }
        fadeTime = 1 / fade.BeginFade(-1); // Fade in
        yield return new WaitForSeconds(fadeTime);
    }
}
