using UnityEngine;
using Xunit;
using static Scenes;

/// <summary>
/// Jobs 4, 5, 6, 11, 12, 15 and 16: enemies, allies and projectiles, from their own start.
/// </summary>
public class EnemyTests
{
    [Fact]
    public void GunManWalksToHisOwnSpotShootsThePlayerAndLosesThreeSecondsLater()
    {
        Level.Load("Level1");
        GunMan gunMan = Level.AddGunMan(GunMan.Gun.Rifle, new Vector3(25, 0, 0), new Vector3(20, 0, 0), Player);
        gunMan.OnReachGameOver = true;
        GameObject spot = gunMan.AssassinPosition;
        GameObject otherSpot = Trigger<TerroristLocation>(new Vector3(23, 0, 0));
        Engine.Run(2);
        Assert.True(otherSpot && spot && gunMan.GetComponent<NavMeshAgent>());
        Assert.True(gunMan.transform.position.x < 23);
        Assert.True(RunUntil(() => Player.GetComponent<HealthOfPlayer>().health < 100, 3));
        Assert.Equal(95, LevelCounter.GetHealth());
        Assert.False(spot);
        Assert.True(gunMan.RifleGunGO.activeSelf && !gunMan.SniperGunGO.activeSelf && !gunMan.RPGGunGO.activeSelf && !gunMan.SMGGunGO.activeSelf);
        Assert.Equal("RifleFire", gunMan.GetComponent<AudioSource>().clip.name);
        // Arrived at about 2.7 s: the loss comes at about 5.7 s and zooms out 1 s later.
        Engine.Run(6.5f - Time.time);
        Assert.Equal(20, Screens.playerCamera.fieldOfView);
        Assert.True(LostAfterSequence());
    }

    [Fact]
    public void EachGunDamagesHumansAndObjectsByItsOwnAmount()
    {
        var guns = new[] { (GunMan.Gun.Rifle, 5, 1), (GunMan.Gun.Sniper, 20, 2), (GunMan.Gun.RPG, 100, 20), (GunMan.Gun.SMG, 4, 1) };
        foreach (var (gun, onHuman, onObject) in guns)
        {
            foreach (bool human in new[] { true, false })
            {
                Level.Load("Level1");
                GameObject target = human ? Person("Human", new Vector3(0, 0, 10)).transform.FindChild("Body").gameObject : At("Object", new Vector3(0, 0, 10), typeof(SphereCollider));
                Component health = human ? target.AddComponent<HealthOfHuman>() : target.AddComponent<HealthOfObject>();
                GunMan gunMan = Level.AddGunMan(gun, new Vector3(0, 0, 30), new Vector3(0, 0, 30), target);
                gunMan.SniperBullet = Prefab("SniperBullet", typeof(SniperBullet));
                gunMan.RocketBullet = Prefab("RocketBullet", typeof(RocketBullet));
                gunMan.RocketBullet.GetComponent<RocketBullet>().Explosion = Prefab("Explosion");
                int Health() => human ? ((HealthOfHuman)health).health : ((HealthOfObject)health).health;
                Engine.Run(0.1f);
                Assert.True(RunUntil(() => Health() < 100, 3));
                Assert.Equal(100 - (human ? onHuman : onObject), Health());
                Assert.Equal(gun == GunMan.Gun.Sniper, GameObject.Find("SniperBullet(Clone)"));
                Assert.Equal(gun == GunMan.Gun.RPG, GameObject.Find("RocketBullet(Clone)"));
            }
        }
    }

    [Fact]
    public void AlertMakesAGunManFireAtThePlayerUnlessHeIsNotAlertable()
    {
        foreach (bool notAlertable in new[] { true, false })
        {
            Level.Load("Level1");
            GunMan gunMan = Level.AddGunMan(GunMan.Gun.Rifle, new Vector3(20, 0, 0), new Vector3(100, 0, 0), null);
            gunMan.NotAlertable = notAlertable;
            Engine.Run(0.1f);
            gunMan.Alert();
            Engine.Run(4.5f);
            Assert.Equal(notAlertable, LevelCounter.GetHealth() == 100);
        }
    }

    [Fact]
    public void DieCountsAnEnemyOnceAndLosesForAnAlly()
    {
        Level.Load("Level1");
        GunMan enemy = Level.AddGunMan(GunMan.Gun.Rifle, new Vector3(20, 0, 0), new Vector3(100, 0, 0), Player);
        Engine.Run(0.1f);
        enemy.die();
        enemy.die();
        Assert.Equal((3, 3), (LevelCounter.Terrorist, LevelCounter.Enemy));
        Assert.True(enemy.GetComponent<Animator>().GetBool("Die"));
        Assert.False(LostAfterSequence());
        Engine.Run(1);
        Assert.False(enemy);

        Level.Load("Level1");
        GunMan ally = Level.AddGunMan(GunMan.Gun.Rifle, new Vector3(20, 0, 0), new Vector3(100, 0, 0), Player, "Alliance");
        Engine.Run(0.1f);
        ally.die();
        Assert.Equal(4, LevelCounter.Terrorist);
        Assert.True(LostAfterSequence());
    }
}
