using UnityEngine;
using Xunit;

// The engine is static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Level setup, win and loss, through GameManager, Counter and ManageScene.
/// </summary>
public class GameTests
{
    static Counter Counter => Scenes.LevelCounter;
    static ManageScene Screens => Scenes.Screens;

    [Fact]
    public void LevelSetupSetsTheCounterFromTheSceneName()
    {
        Level.Load("Level7");
        GameObject fence = new GameObject("Wire_Fence2 (7)_combined");
        Engine.Run(0.1f);
        Assert.Equal(('T', 7, 7, 5, 100, 100), (Counter.EnemyType, Counter.Enemy, Counter.Terrorist, Counter.enemyAlertDistance, Counter.GetHealth(), Counter.Bullets));
        Assert.False(fence.activeSelf);

        Level.Load("Level11");
        Engine.Run(0.1f);
        Assert.Equal((' ', 0, 0, 15, 100, 100), (Counter.EnemyType, Counter.Enemy, Counter.Terrorist, Counter.enemyAlertDistance, Counter.GetHealth(), Counter.Bullets));
    }

    [Fact]
    public void ShootingTheLevelsEnemiesWinsAfterTheSequence()
    {
        Level.Load("Level1");
        Engine.Run(0.1f);
        Counter.ShootSuicideBomber();
        Assert.Equal(4, Counter.Enemy);
        for (int i = 0; i < 4; i++)
        {
            Counter.ShootTerrorist();
        }
        Engine.Run(0.9f);
        Assert.Equal(20, Screens.playerCamera.fieldOfView);
        Engine.Run(0.2f);
        Assert.Equal(60, Screens.playerCamera.fieldOfView);
        Assert.True(Screens.playerScreen.activeSelf);
        // A second win or a loss during the sequence starts no sequence of its own.
        Screens.playerCamera.fieldOfView = 20;
        Counter.ShootTerrorist();
        Counter.BombBlast();
        Engine.Run(2);
        Assert.False(Screens.playerScreen.activeSelf);
        Assert.False(Screens.winScreen.activeSelf);
        Engine.Run(1.2f);
        Assert.True(Screens.winScreen.activeSelf);
        Engine.Run(2);
        Assert.Equal(20, Screens.playerCamera.fieldOfView);
        Assert.False(Screens.loseScreen.activeSelf);
    }

    [Fact]
    public void OnlyTheFirstLossEndsTheGameAndAWinAfterItDoesNothing()
    {
        Level.Load("Level1");
        Engine.Run(0.1f);
        for (int i = 0; i < 99; i++)
        {
            Counter.MissShoot();
        }
        Engine.Run(1.5f);
        Assert.Equal(20, Screens.playerCamera.fieldOfView);
        Counter.MissShoot();
        Engine.Run(1.5f);
        Assert.Equal(60, Screens.playerCamera.fieldOfView);
        // A second loss and a win start no sequence of their own: nothing zooms out again.
        Screens.playerCamera.fieldOfView = 20;
        Counter.BombBlast();
        for (int i = 0; i < 4; i++)
        {
            Counter.ShootTerrorist();
        }
        Engine.Run(3);
        Assert.True(Screens.loseScreen.activeSelf);
        Engine.Run(4);
        Assert.Equal(20, Screens.playerCamera.fieldOfView);
        Assert.False(Screens.winScreen.activeSelf);
    }
}
