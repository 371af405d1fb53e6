/*
 * Runs the enemy side of the game through timed scenes: gun men built by Level.AddGunMan, a jeep
 * and its crew, the Terrorist2 bomber, a helicopter passenger, a standing major, a plain Enemy and
 * two projectile types. Each scene starts from a fresh Level.Load("Level1"), where the counter
 * starts at four enemies and four terrorists. Damage is read from the health components and
 * LevelCounter. Deaths are checked as counter changes, and the end of the game through
 * LostAfterSequence. All classes share the static Scenes helpers for building objects and running
 * the clock.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

/// <summary>
/// Enemies, allies and projectiles, from their own start.
/// </summary>
public class EnemyTests
{
    [Fact]
    public void GunManWalksToHisOwnSpotShootsThePlayerAndLosesThreeSecondsLater()
    {
        Level.Load("Level1");
        // The gun man starts at x 25 with his own AssassinPosition spot at x 20, and the player is
        // his target.
        GunMan gunMan = Level.AddGunMan(GunMan.Gun.Rifle, new Vector3(25, 0, 0), new Vector3(20, 0, 0), Player);
        // With this flag set, reaching his spot later ends the game in a loss.
        gunMan.OnReachGameOver = true;
        GameObject spot = gunMan.AssassinPosition;
        // A second TerroristLocation lies on his way at x 23. It survives, so only his own spot
        // reacts to him.
        GameObject otherSpot = Trigger<TerroristLocation>(new Vector3(23, 0, 0));
        Engine.Run(2);
        Assert.True(otherSpot && spot && gunMan.GetComponent<NavMeshAgent>());
        Assert.True(gunMan.transform.position.x < 23);
        // He fires once he is at his spot, and a rifle hit costs the player 5 of 100.
        Assert.True(RunUntil(() => Player.GetComponent<HealthOfPlayer>().health < 100, 3));
        Assert.Equal(95, LevelCounter.GetHealth());
        // His own spot is destroyed once he reaches it.
        Assert.False(spot);
        // Only the gun chosen by the Gun value is shown; the other three stay hidden.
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
        // Each tuple is a gun with its damage to a HealthOfHuman and to a HealthOfObject, both
        // starting at 100. For example, a sniper shot leaves a human at 80 and an object at 98.
        var guns = new[] { (GunMan.Gun.Rifle, 5, 1), (GunMan.Gun.Sniper, 20, 2), (GunMan.Gun.RPG, 100, 20), (GunMan.Gun.SMG, 4, 1) };
        foreach (var (gun, onHuman, onObject) in guns)
        {
            foreach (bool human in new[] { true, false })
            {
                Level.Load("Level1");
                // A human target is the Body child of a person, where hits land; an object target
                // needs only a collider.
                GameObject target = human ? Person("Human", new Vector3(0, 0, 10)).transform.FindChild("Body").gameObject : At("Object", new Vector3(0, 0, 10), typeof(SphereCollider));
                Component health = human ? target.AddComponent<HealthOfHuman>() : target.AddComponent<HealthOfObject>();
                // He stands on his own spot at z 30, 20 units from the target at z 10, so he has
                // no walk before firing.
                GunMan gunMan = Level.AddGunMan(gun, new Vector3(0, 0, 30), new Vector3(0, 0, 30), target);
                // Sniper and RPG shots fly as bullets spawned from these prefabs. Rifle and SMG
                // shots spawn none, as the two Find checks confirm.
                gunMan.SniperBullet = Prefab("SniperBullet", typeof(SniperBullet));
                gunMan.RocketBullet = Prefab("RocketBullet", typeof(RocketBullet));
                gunMan.RocketBullet.GetComponent<RocketBullet>().Explosion = Prefab("Explosion");
                // Reads health from whichever component was added, so one assertion covers both
                // kinds of target.
                int Health() => human ? ((HealthOfHuman)health).health : ((HealthOfObject)health).health;
                Engine.Run(0.1f);
                Assert.True(RunUntil(() => Health() < 100, 3));
                Assert.Equal(100 - (human ? onHuman : onObject), Health());
                Assert.Equal(gun == GunMan.Gun.Sniper, GameObject.Find("SniperBullet(Clone)"));
                Assert.Equal(gun == GunMan.Gun.RPG, GameObject.Find("RocketBullet(Clone)"));
                // Firing moves the shown gun into its firing pose and leaves the hidden ones.
                Assert.Equal(gun == GunMan.Gun.Sniper, !gunMan.SniperGunGO.transform.localPosition.Equals(Vector3.zero));
                // Only the SMG is checked for its fixed firing rotation; for the other guns this
                // check always passes.
                Assert.True(gun != GunMan.Gun.SMG || gunMan.SMGGunGO.transform.localRotation.Equals(Quaternion.Euler(173.082f, -264.452f, -355.489f)));
            }
        }
    }

    [Fact]
    public void AlertMakesAGunManFireAtThePlayerUnlessHeIsNotAlertable()
    {
        foreach (bool notAlertable in new[] { true, false })
        {
            Level.Load("Level1");
            // He has no target and his spot is far away at x 100, so only the alert can make him
            // fire at the player.
            GunMan gunMan = Level.AddGunMan(GunMan.Gun.Rifle, new Vector3(20, 0, 0), new Vector3(100, 0, 0), null);
            gunMan.NotAlertable = notAlertable;
            Engine.Run(0.1f);
            gunMan.Alert();
            // Within 4.5 s an alertable gun man has hit the player; a NotAlertable one leaves
            // health at 100.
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
        // The second die on the same enemy counts nothing: both counters drop once, from 4 to 3.
        enemy.die();
        enemy.die();
        Assert.Equal((3, 3), (LevelCounter.Terrorist, LevelCounter.Enemy));
        // Death shows through the Animator's Die flag, and the body is destroyed within a second.
        Assert.True(enemy.GetComponent<Animator>().GetBool("Die"));
        Assert.False(LostAfterSequence());
        Engine.Run(1);
        Assert.False(enemy);

        Level.Load("Level1");
        // With the Alliance argument, his death leaves the terrorist count at 4 and loses the
        // game.
        GunMan ally = Level.AddGunMan(GunMan.Gun.Rifle, new Vector3(20, 0, 0), new Vector3(100, 0, 0), Player, "Alliance");
        Engine.Run(0.1f);
        ally.die();
        Assert.Equal(4, LevelCounter.Terrorist);
        Assert.True(LostAfterSequence());
    }
}

public class VehicleAndBomberTests
{
    /// <summary>
    /// Hits land on the Body child, so a person's HealthOfHuman is read from there.
    /// </summary>
    static int HumanHealth(GameObject person) => person.transform.FindChild("Body").GetComponent<HealthOfHuman>().health;

    /// <summary>
    /// A bomber at x 15 sent to a target trigger at x 5.
    /// </summary>
    static Terrorist2 Bomber()
    {
        // The bomber walks 10 units to his target before blasting, and his Animator carries the
        // Blast flag.
        Terrorist2 bomber = Person("Bomber", new Vector3(15, 0, 0), typeof(NavMeshAgent), typeof(Animator)).AddComponent<Terrorist2>();
        bomber.SuicideBomberTarget = Trigger<TerroristLocation>(new Vector3(5, 0, 0));
        bomber.Explosion = Prefab("Explosion");
        return bomber;
    }

    [Fact]
    public void JeepDrivesToItsStopAndFiresEveryHalfSecondUntilItsGunnerDies()
    {
        Level.Load("Level1");
        GameObject jeep = At("Jeep", new Vector3(30, 0, 0), typeof(SphereCollider), typeof(NavMeshAgent));
        Level.Child("MuzzleFlash", jeep).AddComponent<MeshRenderer>();
        Level.Child("LookAt", jeep);
        GameObject terrorists = Level.Child("Terrorists", jeep);
        // Five crew members, named 0 to 4, each with ManOnJeep so it can be killed.
        for (int i = 0; i < 5; i++)
        {
            Level.Child(i.ToString(), terrorists).AddComponent<Animator>().gameObject.AddComponent<ManOnJeep>();
        }
        Jeep car = jeep.AddComponent<Jeep>();
        // With Terrorist_3 only child 2 stays active, as the next assertion checks.
        car.terrorist = Jeep.Terrorist.Terrorist_3;
        car.CarStopPostionGO = Trigger<JeepLocation>(new Vector3(20, 0, 0));
        car.TargetGO = Player;
        car.SniperBullet = Prefab("Bullet");
        Engine.Run(0.1f);
        Assert.Equal(new[] { false, false, true, false, false }, new[] { "0", "1", "2", "3", "4" }.Select(n => terrorists.transform.FindChild(n).gameObject.activeSelf));
        // The first hit comes within 4 s, once the jeep is near its stop at x 20.
        Assert.True(RunUntil(() => LevelCounter.GetHealth() < 100, 4));
        Assert.True(jeep.transform.position.x < 21.6f);
        Assert.Equal(95, LevelCounter.GetHealth());
        Assert.True(GameObject.Find("Bullet(Clone)"));
        Assert.Equal("MachineGunFire", jeep.GetComponent<AudioSource>().clip.name);
        Engine.Run(1.2f);
        // Each machine-gun hit costs 5. The two further half-second shots in 1.2 s take the player
        // from 95 to 85.
        Assert.Equal(85, LevelCounter.GetHealth());
        // Killing the one shown gunner stops the firing and counts one terrorist, so the next two
        // seconds cost no health.
        terrorists.transform.FindChild("2").GetComponent<ManOnJeep>().Die();
        Engine.Run(2);
        Assert.Equal((85, 3), (LevelCounter.GetHealth(), LevelCounter.Terrorist));
    }

    [Fact]
    public void SuicideBomberBlastsOnceAtHisTargetHarmingWhatIsWithinTen()
    {
        Level.Load("Level1");
        GameObject near = Person("Near", new Vector3(8, 0, 3));
        near.transform.FindChild("Body").gameObject.AddComponent<HealthOfHuman>();
        GameObject far = Person("Far", new Vector3(20, 0, 0));
        far.transform.FindChild("Body").gameObject.AddComponent<HealthOfHuman>();
        HealthOfObject wall = At("Wall", new Vector3(6, 0, 5), typeof(HealthOfObject)).GetComponent<HealthOfObject>();
        Terrorist2 bomber = Bomber();
        // He walks from x 15 to his target at x 5 and blasts there.
        Assert.True(RunUntil(() => GameObject.Find("Explosion(Clone)"), 6));
        Assert.True(bomber.transform.position.x < 6.1f);
        Assert.Equal("Explosion", bomber.GetComponent<AudioSource>().clip.name);
        // The blast itself counts the bomber once, from 4 to 3.
        Assert.Equal((3, 3), (LevelCounter.Terrorist, LevelCounter.Enemy));
        // Distances from the target at (5, 0, 0): near is about 4.2 away and drops to 0, far is 15
        // away and keeps 100. The wall is about 5.1 away and loses 20, and the player loses 80.
        Assert.Equal((0, 100, 80, 20), (HumanHealth(near), HumanHealth(far), wall.health, Player.GetComponent<HealthOfPlayer>().health));
        // Dying after the blast does not count him again.
        bomber.Die();
        Assert.Equal(3, LevelCounter.Terrorist);

        // Shot before the blast, he counts once.
        Level.Load("Level1");
        bomber = Bomber();
        Engine.Run(0.1f);
        bomber.Die();
        // The second Die is ignored, so the count drops only once.
        bomber.Die();
        Assert.Equal(3, LevelCounter.Terrorist);

        // Shot once at his target, before the blast, he counts once and does not blast.
        Level.Load("Level1");
        bomber = Bomber();
        // Blast is set when he reaches his target, before the explosion. Shooting him at that
        // point cancels the blast.
        Assert.True(RunUntil(() => bomber.GetComponent<Animator>().GetBool("Blast"), 6));
        bomber.Die();
        Engine.Run(0.1f);
        Assert.Equal(3, LevelCounter.Terrorist);
        Assert.False(GameObject.Find("Explosion(Clone)"));
    }
}

public class AllyAndProjectileTests
{
    [Fact]
    public void HelicopterPassengerVanishesWithHisPointAndLosesWhenKilled()
    {
        Level.Load("Level1");
        GameObject point = Trigger<TerroristLocation>(new Vector3(5, 0, 0));
        HelicopterPassenger passenger = Person("Passenger", new Vector3(10, 0, 0), typeof(NavMeshAgent), typeof(Animator)).AddComponent<HelicopterPassenger>();
        passenger.HelicopterPoint = point;
        Engine.Run(1.5f);
        // He is still there at 1.5 s. By 2.5 s he has walked the 5 units to the point, and both he
        // and the point are destroyed without a loss.
        Assert.True(passenger && point);
        Engine.Run(1);
        Assert.False(passenger || point);
        Assert.False(LostAfterSequence());

        Level.Load("Level1");
        passenger = Person("Passenger", new Vector3(10, 0, 0), typeof(NavMeshAgent), typeof(Animator)).AddComponent<HelicopterPassenger>();
        passenger.HelicopterPoint = Trigger<TerroristLocation>(new Vector3(5, 0, 0));
        Engine.Run(0.1f);
        // His death, unlike his arrival, loses the game.
        passenger.die();
        Assert.True(LostAfterSequence());
    }

    [Fact]
    public void HumanHealthAtZeroKillsItsGunManOrItsMajor()
    {
        Level.Load("Level1");
        GunMan gunMan = Level.AddGunMan(GunMan.Gun.Rifle, new Vector3(20, 0, 0), new Vector3(100, 0, 0), Player);
        GameObject major = Person("Major", new Vector3(-20, 0, 0), typeof(Animator), typeof(StandingMajor));
        HealthOfHuman majorBody = major.transform.FindChild("Body").gameObject.AddComponent<HealthOfHuman>();
        Engine.Run(0.1f);
        HealthOfHuman gunManBody = gunMan.transform.FindChild("Body").GetComponent<HealthOfHuman>();
        // 60 damage leaves 40 and counts nothing. The next 40 reaches 0, kills the gun man and
        // counts one terrorist.
        gunManBody.decrease(60);
        Assert.Equal(4, LevelCounter.Terrorist);
        gunManBody.decrease(40);
        Assert.Equal(3, LevelCounter.Terrorist);
        Assert.False(LostAfterSequence());
        // The major dies through his Animator's Die flag, and his death loses the game.
        majorBody.decrease(100);
        Assert.True(major.GetComponent<Animator>().GetBool("Die"));
        Assert.True(LostAfterSequence());
    }

    [Fact]
    public void EnemyEnteringItsTargetLosesTheGame()
    {
        Level.Load("Level1");
        Trigger<EnemyLocation>(new Vector3(5, 0, 0));
        // The collider lets the enemy enter the EnemyLocation trigger 5 units away.
        GameObject enemy = At("Enemy", new Vector3(10, 0, 0), typeof(SphereCollider), typeof(NavMeshAgent), typeof(Enemy));
        enemy.tag = "Enemy";
        enemy.GetComponent<NavMeshAgent>().SetDestination(new Vector3(5, 0, 0));
        Engine.Run(2);
        // Reaching the trigger loses the game.
        Assert.True(LostAfterSequence());
    }

    [Fact]
    public void RocketsExplodeOnImpactAndSniperBulletsAreGone()
    {
        Level.Load("Level1");
        // A ball of radius 1 at z 10. Both projectiles start 3 units above it and fall onto it.
        At("Ground", new Vector3(0, 0, 10), typeof(SphereCollider)).GetComponent<SphereCollider>().radius = 1;
        GameObject rocketPrefab = Prefab("Rocket", typeof(RocketBullet), typeof(Rigidbody));
        rocketPrefab.GetComponent<RocketBullet>().Explosion = Prefab("Explosion");
        GameObject bullet = (GameObject)Object.Instantiate(Prefab("Bullet", typeof(SniperBullet), typeof(Rigidbody)), new Vector3(0, 3, 10), Quaternion.identity);
        GameObject rocket = (GameObject)Object.Instantiate(rocketPrefab, new Vector3(0, 3, 10), Quaternion.identity);
        Engine.Run(0.1f);
        // The rocket is destroyed on impact and leaves an explosion; the sniper bullet is gone as
        // well.
        Assert.True(RunUntil(() => !rocket, 1));
        Assert.False(bullet);
        GameObject explosion = GameObject.Find("Explosion(Clone)");
        Assert.True(explosion);
        // The explosion sound plays on after the rocket is gone.
        AudioSource sound = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        Assert.Equal("Explosion", sound.clip.name);
        Engine.Run(3);
        // The explosion object is destroyed within 3 s.
        Assert.False(explosion);

        // A CharacterController's hit explodes the same way, with no sound.
        rocket = (GameObject)Object.Instantiate(rocketPrefab, new Vector3(0, 30, 10), Quaternion.identity);
        Engine.Run(0.1f);
        rocket.SendMessage("OnControllerColliderHit", new ControllerColliderHit());
        Engine.Run(Time.deltaTime);
        Assert.False(rocket);
        Assert.True(GameObject.Find("Explosion(Clone)"));
        Assert.Single(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).isPlaying);
    }
}
