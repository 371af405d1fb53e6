using System;
using UnityEngine;
using UnityEngine.UI;

// Loads a level (Level1 by default) with one rifle gunman sent to shoot the player, runs it, and
// prints once a simulated second what the screen would show, until a result screen is up.
string levelName = args.Length > 0 ? args[0] : "Level1";
Level.Load(levelName);
Level.AddGunMan(GunMan.Gun.Rifle, new Vector3(25, 0, 0), new Vector3(20, 0, 0), GameObject.Find("Player"));

Image healthBar = GameObject.Find("Health").GetComponent<Image>();
Text enemiesLeft = GameObject.Find("EnemyLeft").GetComponent<Text>();
Text fps = GameObject.Find("FPS").GetComponent<Text>();
GameObject alertIcon = GameObject.Find("PlayerIsAlertImage");
ManageScene screens = GameObject.Find("ManageScene").GetComponent<ManageScene>();

Console.WriteLine($"{levelName}: a rifle gunman walks to his spot 20 units from the player.");
for (int second = 1; second <= 120; second++)
{
    Engine.Run(1);
    string screen = screens.winScreen.activeSelf ? "WIN" : screens.loseScreen.activeSelf ? "LOSE" : "-";
    string hud = screens.playerScreen.activeSelf ? $"health bar {healthBar.fillAmount:0.00}, enemies left {enemiesLeft.text}, "
        + $"{fps.text}, icon {(alertIcon.activeSelf ? "alert" : "stealth")}" : "HUD off";
    Console.WriteLine($"{second,3} s: {hud}, result screen {screen}");
    if (screen != "-")
    {
        break;
    }
}
