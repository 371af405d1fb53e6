/*
 * Drives AICharacters through timed scenes. Each test loads a level, builds characters with the
 * Character helper and wires their routes, safe spots and partners. It then advances the engine
 * clock and checks NavMeshAgent destinations, speeds and which clips are playing. The behaviour a
 * character shows depends on its tag, so one component covers pedestrians, cars, the bomber, the
 * dealers and the boss. Many of the timings asserted below depend on every clip lasting one
 * second.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

/// <summary>
/// Civilians, cars, the civilian bomber, the drug deal and the boss, as AICharacters chosen by tag
/// and moving between AILocation triggers.
/// </summary>
public class CivilianTests
{
    /// <summary>
    /// The four idle clip names. Playing with this array is true when any one of them runs, so a
    /// test need not know which idle was picked.
    /// </summary>
    static readonly string[] Idles = { "P_Idle_1", "P_Idle_2", "P_Idle_3", "P_Idle_4" };

    /// <summary>
    /// A character with its agent, collider and an Animation of blank one-second clips.
    /// </summary>
    static AICharacters Character(string tag, Vector3 position)
    {
        // The agent moves the character, the sphere collider lets it enter AILocation triggers,
        // and the Animation holds the clips that Playing checks.
        GameObject g = At(tag, position, typeof(NavMeshAgent), typeof(SphereCollider), typeof(Animation));
        // The tag is set after creation because the component picks its behaviour from it.
        g.tag = tag;
        foreach (string clip in Idles.Concat(new[] { "C_Walking", "C_Running", "Briefcase", "Briefcase_Walking", "GiveBriefcase", "TakeBriefcase", "Smoking", "SmokingLoop", "SmokingEnd", "C_Death_2" }))
        {
            // Each clip is one second long, so a one-shot clip such as GiveBriefcase or C_Death_2
            // ends one second after it starts.
            g.GetComponent<Animation>().AddClip(new AnimationClip { length = 1 }, clip);
        }
        return g.AddComponent<AICharacters>();
    }

    /// <summary>
    /// Each point becomes its own AILocation trigger. The array order is the order the character
    /// visits them.
    /// </summary>
    static GameObject[] Route(params Vector3[] points) => points.Select(p => Trigger<AILocation>(p)).ToArray();

    static bool Playing(AICharacters c, params string[] clips) => clips.Any(c.GetComponent<Animation>().IsPlaying);

    static NavMeshAgent Agent(AICharacters c) => c.GetComponent<NavMeshAgent>();

    [Fact]
    public void PedestriansWalkTheirRouteLoopingOnlyWithRepeatLocations()
    {
        // One pass runs without repeatLocations and one with it. Reloading the level resets the
        // scene between passes.
        foreach (bool repeat in new[] { false, true })
        {
            Level.Load("Level1");
            AICharacters walker = Character("Pedestrian", new Vector3(0, 0, 20));
            walker.locations = Route(new Vector3(5, 0, 20), new Vector3(5, 0, 25), new Vector3(0, 0, 25));
            walker.repeatLocations = repeat;
            // Each leg is 5 units and walking speed is 2, so the first leg ends at 2.5 s and the
            // agent is then sent to the second point.
            Engine.Run(2.5f);
            Assert.True(Playing(walker, "C_Walking"));
            Assert.Equal(2, Agent(walker).speed);
            Assert.Equal(new Vector3(5, 0, 25), Agent(walker).destination);
            Engine.Run(6);
            // By 8.5 s the other two legs, at 2.5 s each, are done. With repeat the route wraps to
            // its first point; without it the walker stays at the last one.
            Assert.Equal(repeat ? new Vector3(5, 0, 20) : new Vector3(0, 0, 25), Agent(walker).destination);
            Assert.Equal(!repeat, Playing(walker, Idles));
            Vector3 at = walker.transform.position;
            Engine.Run(2);
            // Only a walker without repeat stands still; a looping one keeps moving.
            Assert.Equal(!repeat, Vector3.Distance(at, walker.transform.position) < 0.01f);
        }

        Level.Load("Level1");
        AICharacters runner = Character("Pedestrian", new Vector3(0, 0, 20));
        // Setting run gives the running clip and a faster agent: in 1 s the runner covers about
        // 2.5 units toward x 10.
        runner.run = true;
        runner.locations = Route(new Vector3(10, 0, 20));
        Engine.Run(1);
        Assert.True(Playing(runner, "C_Running"));
        Assert.InRange(runner.transform.position.x, 2.4f, 2.6f);
    }

    [Fact]
    public void CarsLoopAtFourAndOnlyPedestriansFleeWhenAlerted()
    {
        Level.Load("Level1");
        AICharacters car = Character("Car", new Vector3(0, 0, 20));
        car.locations = Route(new Vector3(8, 0, 20), new Vector3(8, 0, 28));
        car.safeLocation = At("Safe", new Vector3(-20, 0, 0));
        AICharacters walker = Character("Pedestrian", new Vector3(-5, 0, 20));
        walker.safeLocation = car.safeLocation;
        AICharacters bomber = Character("SuicideBomber", new Vector3(-5, 0, 40));
        bomber.safeLocation = car.safeLocation;
        bomber.SucideSpot = At("Spot", new Vector3(-5, 0, 80));
        Engine.Run(1);
        // Cars move at 4, so one second from x 0 puts the car near x 4.
        Assert.InRange(car.transform.position.x, 3.9f, 4.1f);
        foreach (AICharacters c in new[] { car, walker, bomber })
        {
            c.Alert();
        }
        // The car neither flees nor dies: it stays alive and keeps looping at speed 4.
        car.die();
        Engine.Run(3.5f);
        // After 4.5 s the car has done both 8-unit legs at 2 s each and has wrapped back to its
        // first point.
        Assert.Equal(new Vector3(8, 0, 20), Agent(car).destination);
        Assert.Equal(4, Agent(car).speed);
        Engine.Run(2);
        Assert.True(car);
        // The alerted pedestrian runs at 3.5 to the shared safe spot. The alerted bomber still
        // heads for his own spot.
        Assert.Equal((new Vector3(-20, 0, 0), 3.5f), (Agent(walker).destination, Agent(walker).speed));
        Assert.True(Playing(walker, "C_Running"));
        Assert.Equal(new Vector3(-5, 0, 80), Agent(bomber).destination);
    }

    [Fact]
    public void CivilianBomberBlastsAtHisSpotKillingPedestriansWithinFour()
    {
        Level.Load("Level1");
        AICharacters bomber = Character("SuicideBomber", new Vector3(0, 0, 20));
        bomber.SucideSpot = Trigger<AILocation>(new Vector3(0, 0, 10));
        bomber.Explosion = Prefab("Explosion");
        // The spot is at (0, 0, 10). Near is about 3.2 units from it, inside the blast radius of
        // 4; far is about 6.1 units away.
        AICharacters near = Character("Pedestrian", new Vector3(3, 0, 11));
        AICharacters far = Character("Pedestrian", new Vector3(6, 0, 11));
        Assert.True(RunUntil(() => GameObject.Find("Explosion(Clone)"), 4));
        Assert.True(Playing(near, "C_Death_2"));
        Assert.True(Playing(far, Idles));
        Assert.True(LostAfterSequence());
        // The dead pedestrian's one-second death clip ends and he is destroyed; the far one is
        // untouched.
        Engine.Run(1);
        Assert.False(near);
        Assert.True(far);
    }

    [Fact]
    public void DrugDealersMeetHandOverTheBriefcaseAndWalkAway()
    {
        Level.Load("Level1");
        GameObject meeting = Trigger<AILocation>(new Vector3(0, 0, 20));
        // The supplier starts 4 units from the meeting spot and the receiver 10, so the supplier
        // arrives first and waits idle while the receiver still walks.
        AICharacters supplier = Character("DrugDealer", new Vector3(4, 0, 20));
        AICharacters receiver = Character("DrugDealer", new Vector3(-10, 0, 20));
        GameObject briefcase = Level.Child("Briefcase", supplier.gameObject);
        GameObject hand = Level.Child("Hand", receiver.gameObject);
        // Only the supplier holds the briefcase, and the hand he is given is where it goes at the
        // hand-over.
        supplier.ObjectSupplier = true;
        supplier.BriefcaseGO = briefcase;
        supplier.MeetingWithThisPersonHand = hand;
        supplier.MeetingWithThisPerson = receiver.gameObject;
        receiver.MeetingWithThisPerson = supplier.gameObject;
        supplier.MeetingSpot = receiver.MeetingSpot = meeting;
        supplier.safeLocation = At("SupplierSafe", new Vector3(20, 0, 20));
        receiver.safeLocation = At("ReceiverSafe", new Vector3(-20, 0, 20));
        Engine.Run(3);
        Assert.True(Playing(supplier, Idles));
        Assert.True(Playing(receiver, "C_Walking"));
        Assert.True(RunUntil(() => Playing(supplier, "GiveBriefcase"), 3));
        // The one-second hand-over clip ends here, and the briefcase is then a child of the
        // receiver's hand.
        Engine.Run(1.1f);
        Assert.Equal(hand.transform, briefcase.transform.parent);
        Engine.Run(1);
        Assert.Equal((supplier.safeLocation.transform.position, 2f), (Agent(supplier).destination, Agent(supplier).speed));
        // After the deal each walks to his own safe spot: the supplier at 2, the receiver with the
        // briefcase at 1.5.
        Assert.Equal((receiver.safeLocation.transform.position, 1.5f), (Agent(receiver).destination, Agent(receiver).speed));
        Assert.True(Playing(receiver, "Briefcase_Walking"));
    }

    [Fact]
    public void BossSmokesAtHisSpotDropsTheCigaretteAndWalksAway()
    {
        // With a cigarette the boss smokes; without one he idles at his spot.
        foreach (bool smoker in new[] { true, false })
        {
            Level.Load("Level1");
            AICharacters boss = Character("Boss", new Vector3(0, 0, 20));
            boss.BossSpot = Trigger<AILocation>(new Vector3(4, 0, 20));
            boss.safeLocation = At("Safe", new Vector3(-20, 0, 20));
            GameObject cigarette = smoker ? Level.Child("Cigarette", boss.gameObject) : null;
            boss.Cigarette = cigarette;
            Engine.Run(0.1f);
            // The cigarette is hidden at the start and only appears once smoking begins at the
            // spot, 4 units away.
            Assert.True(!smoker || !cigarette.activeSelf);
            Engine.Run(2);
            Assert.Equal(smoker, Playing(boss, "Smoking"));
            Assert.Equal(!smoker, Playing(boss, Idles));
            if (smoker)
            {
                Assert.True(cigarette.activeSelf);
                Engine.Run(7);
                // At about 9 s the cigarette is dropped: it gets a Rigidbody and is detached from
                // the boss.
                Assert.True(cigarette.GetComponent<Rigidbody>());
                Assert.Null(cigarette.transform.parent);
                Engine.Run(1.5f);
                Assert.Equal(boss.safeLocation.transform.position, Agent(boss).destination);
                Assert.True(Playing(boss, "C_Walking"));
                Engine.Run(3.5f);
                // The dropped cigarette is destroyed a few seconds after the boss leaves.
                Assert.False(cigarette);
            }
        }
    }
}
