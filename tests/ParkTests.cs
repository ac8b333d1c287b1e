/*
 * Each test gets a fresh park from Park, usually seeds the random generator with "seed" so a run
 * repeats, presses Start and advances play with "wait", then clicks, drags or presses keys at
 * world x z points. Some tests set fields directly, such as satisfaction through SatChange, funds,
 * the spawner timer or the text counters, to reach a case fast. Queues are counted with QueuedAt,
 * which skips hidden visitors, so riders inside a ride drop out of it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The park itself: waves, visitors, rides, panels and game over, driven through play/'s commands.</summary>
public class ParkTests : Park
{
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static string Funds => Find<UIManager>().fundsText.text;

    [Fact]
    public void StartButtonStartsPlayAndWavesThatComeEverFaster()
    {
        var spawner = Find<VisitorSpawner>();
        Random.InitState(10);
        // One draw after InitState(10) predicts the first wave's size if "seed 10" seeds this same
        // generator; maxVisitors + 1 because the int Range excludes max.
        int size = Random.Range(spawner.minVisitors, spawner.maxVisitors + 1);
        Run("seed 10", "wait 1");
        Assert.Empty(Visitors);

        Run("press Start");
        Assert.True(Find<MouseInteraction>().inGame);
        Assert.NotEmpty(Visitors);
        Assert.All(Visitors, v => Assert.True(Vector3.Distance(v.transform.position, spawner.transform.position) < 4.5f));
        Assert.Equal(9.7f, spawner.timer, 3);
        int firstWave = Visitors.Length;
        Assert.Equal(size, firstWave);

        Run("wait 9.8");
        Assert.True(Visitors.Length > firstWave);
        // 9.8 waited seconds pass the 9.7-second interval, so a second wave comes and the interval
        // shrinks again: 9.7 × 0.97 = 9.409.
        Assert.Equal(9.409f, spawner.timer, 3);
    }

    [Fact]
    public void WaveSizeStepsDownOnceTheIntervalFallsBelowFiveSeconds()
    {
        var spawner = Find<VisitorSpawner>();
        spawner.timer = 5.1f;
        Run("press Start");
        // If Start's wave shrinks 5.1 by the same 0.97 seen above, the interval is about 4.95,
        // below five, so the sizes step down once; after the next wave they must stay (1, 3).
        Assert.Equal((1, 3), (spawner.minVisitors, spawner.maxVisitors));
        Run("wait 6");
        Assert.Equal((1, 3), (spawner.minVisitors, spawner.maxVisitors));
    }

    [Fact]
    public void VisitorsWalkTheRingAndLeaveAtNode0OnlyWhenUnhappyOrHappyPayingAtTheGate()
    {
        Run("seed 2", "press Start", "wait 0.1");
        var (unhappy, happy) = (Visitors[0], Visitors[1]);
        unhappy.SatChange(-35);
        happy.SatChange(60);
        // Satisfaction starts at 50: 50 - 35 gives 15 on the bar, and 50 + 60 is capped at 100.
        Assert.Equal(15, unhappy.satisfactionBar.slider.value);
        Assert.Equal(100, happy.satisfaction);

        Run("wait 3");
        Assert.Equal(-1, unhappy.state);
        Assert.Equal(-1, happy.state);
        Run("wait 6");
        Assert.True(unhappy == null && happy == null);
        Assert.Equal("Unhappy Visitors 1", GameObject.Find("DisSat Text").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal("Happy Visitors 1", GameObject.Find("Sat Text").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal("615 $", Funds);
        var others = Visitors.Where(v => v.satisfaction == 50).ToArray();
        Assert.NotEmpty(others);
        Assert.All(others, v => Assert.NotEqual("Node_0", v.controller.targetNode.name));
    }

    [Fact]
    public void AVisitorAtADeadEndTurnsBack()
    {
        var node0 = GameObject.Find("Node_0").GetComponent<MapNode>();
        var deadEnd = new GameObject("Dead End").AddComponent<MapNode>();
        deadEnd.transform.position = new Vector3(6, 0, -16);
        deadEnd.adjNodes.Add(node0);
        node0.adjNodes.Add(deadEnd);
        Run("seed 1", "press Start");
        // Twenty seconds of play run on another task with a one-minute limit, so a walk that never
        // returns fails here rather than stalling the suite.
        Assert.True(System.Threading.Tasks.Task.Run(() => Run("wait 20")).Wait(60_000), "the walk hangs");
    }

    [Fact]
    public void ClickingAnIdleRideRunsItsQueueUpToCapacityAndReleasesRidersHappier()
    {
        Run("seed 100", "press Start", "wait 30");
        var ride = RideNamed("Pirate Ship");
        var queue = QueuedAt(ride);
        Assert.Equal(6, queue.Length);
        var before = queue.ToDictionary(v => v, v => v.satisfaction);

        Run("click 25 0", "wait 2.5");
        Assert.True(ride.isRunning);
        var riders = queue.Where(v => !v.GetComponent<MeshRenderer>().enabled).ToArray();
        // Capacity four: four riders vanish into the ride and two stay visible in the queue.
        Assert.Equal(4, riders.Length);
        Assert.Equal(2, QueuedAt(ride).Length);

        Run("wait 9");
        Assert.False(ride.isRunning);
        Assert.All(riders, v =>
        {
            Assert.False(v.inRide);
            Assert.Equal("Exit 3", v.controller.targetNode.name);
            // Riders gain 10 satisfaction, or 40 for visitor type 3, and head for Exit 3.
            Assert.Equal(before[v] + (v.type == 3 ? 40 : 10), v.satisfaction);
            Assert.True(v.GetComponent<MeshRenderer>().enabled);
        });
    }

    [Fact]
    public void AFullQueueTurnsVisitorsAwayAtACostOfTwenty()
    {
        var printed = Run("seed 100", "press Start", "wait 35");
        Assert.Equal(6, QueuedAt(RideNamed("Pirate Ship")).Length);
        Assert.Contains("Wanted to enter. But queue is full. (-20)", printed);
        // Turned away once from the full queue: 50 - 20 = 30, and left outside the ride.
        var turnedAway = Assert.Single(Visitors, v => v.satisfaction == 30);
        Assert.False(turnedAway.inRide);
    }

    [Fact]
    public void BreakdownPanicsRidersAndQueueUntilRepairAndTimeout()
    {
        Run("seed 100", "press Start", "wait 30", "click 25 0", "wait 1");
        var ride = RideNamed("Pirate Ship");
        var affected = Visitors.Where(v => v.ride == ride).ToArray();
        Assert.Equal(6, affected.Length);

        ride.eventFire();
        Run("wait 0.1");
        Assert.False(ride.isWorking);
        // All six, riders and queue, panic: state 1, satisfaction 0, speed 5.25 (1.5 times the
        // usual 3.5) and out of the ride.
        Assert.All(affected, v => Assert.Equal((1, 0, 5.25f, false), (v.state, v.satisfaction, v.controller.agent.speed, v.inRide)));
        Assert.Equal(6, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Warning Mark(Clone)"));
        Run("click 25 0");
        Assert.False(ride.isRunning);

        Run("key R 25 0");
        Assert.True(ride.isWorking);
        Run("click 25 0", "wait 9.5");
        Assert.True(ride.isRunning);
        Run("wait 0.5");
        // Half a second after the ride restarts, all six are at state 2 and back to speed 3.5.
        Assert.All(affected, v => Assert.Equal((2, 3.5f), (v.state, v.controller.agent.speed)));
    }

    [Fact]
    public void DraggingTakesAVisitorOutOfItsQueueAndClickingCalmsAPanickingOne()
    {
        Run("seed 100", "press Start", "wait 30");
        var ride = RideNamed("Pirate Ship");
        Vector3 front = new(13.5f, 0, 3), second = new(14.7f, 0, 3);
        var first = QueuedAt(ride).Single(v => v.controller.targetposition == front);
        var next = QueuedAt(ride).Single(v => v.controller.targetposition == second);

        Run($"drag {At(first.transform.position)} 5 -5");
        Assert.Equal((false, null), (first.inRide, first.ride));
        Assert.Equal(5, QueuedAt(ride).Length);
        Assert.Equal(front, next.controller.targetposition);
        Assert.Equal("Exit 3", first.controller.targetNode.name);

        ride.eventFire();
        Run("wait 1");
        var panicking = Visitors.First(v => v.state == 1);
        var position = panicking.transform.position;
        Run($"click {At(position)}");
        // A click calms a panicking visitor to state 2, normal speed and satisfaction 25, and
        // sends it to the map node nearest where it stood.
        Assert.Equal((2, 25, 3.5f), (panicking.state, panicking.satisfaction, panicking.controller.agent.speed));
        var nearest = Find<GameUtility>().mapNodes.OrderBy(n => Vector3.Distance(n.transform.position, position)).First();
        Assert.Equal(nearest, panicking.controller.targetNode);
    }

    [Fact]
    public void RightClickOpensTheRidesPanelWhoseUpgradesNeedTheFunds()
    {
        Run("press Start", "rclick -25 0");
        var panel = GameObject.Find("Info Panel(Clone)").GetComponent<InfoPanel>();
        var ride = RideNamed("Carousel");
        Assert.Equal(ride, panel.ride);
        Assert.Equal(("Carousel", "400 $", "200 $"), (panel.Name.text, panel.CapCost.text, panel.SpeedCost.text));
        Assert.Equal("Ride Capacity: \n4 visitors \n\nRuntime: \n10.00 seconds", panel.Info.text);

        Run("press UpCap");
        // 400 paid from 500 leaves 100, capacity 4 goes to 5, and the next capacity step costs
        // 850.
        Assert.Equal((5, "100 $", "850 $"), (ride.rideCapacity, Funds, panel.CapCost.text));
        Assert.False(panel.UpCap.interactable);
        // With 100 left the 200 speed upgrade is unaffordable, so its button is not interactable
        // and the press only prints a refusal.
        Assert.Contains("no active, interactable button UpSpeed", Run("press UpSpeed"));

        Find<UIManager>().funds = 300;
        // The wait gives the panel a frame to re-enable the button after funds are set to 300.
        Run("wait 0.1", "press UpSpeed");
        // Runtime 10 drops to 9, 300 - 200 leaves 100, and the next speed step costs 410.
        Assert.Equal((9f, "100 $", "410 $"), (ride.runTime, Funds, panel.SpeedCost.text));

        Run("rclick -25 0");
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void MoreThanThreeUnhappyOutnumberingTheHappyEndTheGameAndRestartReloadsThePark()
    {
        Run("seed 2", "press Start", "wait 0.1");
        Assert.Equal(4, Visitors.Length);
        // Three of the four fall from 50 to 10 and leave unhappy; three is not more than three, so
        // play goes on.
        foreach (var v in Visitors.Skip(1)) v.SatChange(-40);
        Run("wait 6");
        Assert.Equal("Unhappy Visitors 3", GameObject.Find("DisSat Text").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal("Level Design", SceneManager.GetActiveScene().name);

        Run("wait 4");
        foreach (var v in Visitors.Where(v => v.satisfaction == 50)) v.SatChange(-40);
        Run("wait 10");
        // The remaining 50s drop too, pushing the unhappy count past three and above the happy
        // count, which ends the game during the wait.
        Assert.Equal("GameOverScene", SceneManager.GetActiveScene().name);

        Run("press Restart");
        Assert.Equal("Level Design", SceneManager.GetActiveScene().name);
        Assert.Empty(Visitors);
    }

    [Fact]
    public void WarningsNeedMoreThanThirtyHappyVisitorsAndFollowTheMargin()
    {
        Run("press Start", "wait 0.1");
        var (happy, unhappy) = (Find<SatText>(), Find<DisSatText>());
        string Warning(int sat, int dissat)
        {
            (happy.satisfied, unhappy.dissatisfied) = (sat, dissat);
            Run("wait 0.02");
            return GameObject.Find("AlmostGO").GetComponent<TMPro.TMP_Text>().text;
        }
        // Thirty happy is not enough for any warning; from 31 up the lead picks the text: 11 is
        // gentle, 10 urgent, 1 alarmed, and a tie clears it.
        Assert.Equal("", Warning(30, 29));
        Assert.Equal("Be Careful!! More people needs to be satisfied", Warning(31, 20));
        Assert.Equal("Hurry Up! You are loosing it", Warning(31, 21));
        Assert.Equal("AAAAAH! Your park is gonna fail!", Warning(31, 30));
        Assert.Equal("", Warning(31, 31));
        Assert.Equal("Level Design", SceneManager.GetActiveScene().name);
    }
}
