/*
 * Checks how the race is started: the countdown held back by the initial view or by a manual
 * start, its sounds and events, restarting without destroying cars, and the static race state that
 * other scripts read and set. Countdowns here end 4.25 s after their first frame, as RaceScene
 * sets them up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceStartTests
{
    /// <summary>
    /// Single throws unless exactly one AudioSource in the scene holds the clip, so each start clip
    /// must have its own source.
    /// </summary>
    static bool Playing(AudioClip clip)
    {
        return Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Single(s => s.clip == clip).isPlaying;
    }

    [Fact]
    public void CountdownWaitsForTheInitialViewThenCountsWithItsSoundsAndStartsTheRace()
    {
        using RaceScene scene = new RaceScene();
        IRDSCarControllerAI car = scene.AddCar("Car", 0, player: true);
        IRDSStatistics statistics = scene.statistics;
        List<string> events = new List<string>();
        statistics.onStartingInitialCount += () => events.Add("counting");
        statistics.onInitialCounting += count => events.Add(count + " " + Playing(statistics.StartRace));
        statistics.onRaceStart += () => events.Add("start " + Playing(statistics.StartRace2) + " " + IRDSStatistics.canRace);
        IRDSCarCamera.initialView = true;
        scene.Play(3);
        // While the camera's initial view is on, no countdown begins, however long the scene
        // plays.
        Assert.Empty(events);

        IRDSCarCamera.initialView = false;
        float released = Time.time;
        scene.Play(5.25f);
        // Counts 1 to 3 come in order, StartRace playing from count 2; the start event sees
        // StartRace2 playing and canRace already true, and the closing count of -1 comes after
        // StartRace has ended.
        Assert.Equal(new[] { "counting", "1 False", "2 True", "3 True", "start True True", "-1 False" }, events);
        Assert.Equal(released + 4.25f, IRDSStatistics.raceStartTime);
        // The car stands still, yet its time runs: 5.25 s played minus the 4.25 s countdown leaves
        // 1 s.
        Assert.Equal(1, car.GetTotalTime());
    }

    [Fact]
    public void ManualStartHoldsTheCountdownUntilStartTheRaceFreesTheCamera()
    {
        using RaceScene scene = new RaceScene();
        scene.AddCar("Car", 0, player: true);
        scene.statistics.startRaceManually = true;
        scene.camera.forceFreeCamera = true;
        int counts = 0;
        scene.statistics.onInitialCounting += count => counts++;
        scene.Play(10);
        Assert.Equal(0, counts);
        Assert.False(IRDSStatistics.canRace);

        scene.camera.freeCamera = true;
        scene.statistics.StartTheRace();
        // StartTheRace clears both camera flags, and only then can the countdown run.
        Assert.False(scene.camera.forceFreeCamera || scene.camera.freeCamera);
        scene.Play(4.5f);
        Assert.Equal(3, counts);
        Assert.True(IRDSStatistics.canRace);
    }

    [Fact]
    public void RestartResetsTheSceneCarsFollowsTheCurrentCarAndCountsDownAgain()
    {
        using RaceScene scene = new RaceScene();
        // With one lap, the player at 100 m/s finishes after 1 s and the rival at 50 m/s after 2
        // s, so both have ended before the restart.
        IRDSStatistics.totalLaps = 1;
        IRDSCarControllerAI player = scene.AddCar("Player", 100, player: true);
        IRDSCarControllerAI rival = scene.AddCar("Rival", 50);
        scene.PlayToStart();
        scene.Play(2);
        IRDSCarControllerAI late = scene.AddCar("Late", 10);
        scene.camera.target = rival.transform;
        int restarts = 0, starts = 0;
        IRDSStatistics.OnRaceRestarted onRestarted = () => restarts++;
        // The event is static and outlives this scene, so the handler is taken off again right
        // after the restart.
        IRDSStatistics.onRaceRestarted += onRestarted;
        scene.statistics.onRaceStart += () => starts++;

        IRDSStatistics.RestartRaceWithoutDestroyingCars();
        IRDSStatistics.onRaceRestarted -= onRestarted;
        Assert.Equal(1, restarts);
        // The restart gathers the scene's cars again, so Late, added after the first start, is now
        // listed too.
        Assert.Equal(new[] { player, rival, late }, scene.manager.OpponentsVar);
        // Every car is back at lap 1 and unfinished, and its time reads 0 because canRace is false
        // again.
        Assert.All(scene.manager.OpponentsVar, car => Assert.Equal((1, false, 0f), (car.GetLap(), car.GetEndRace(), car.GetTotalTime())));
        // The camera goes back from the rival to the current car.
        Assert.Same(player.transform, scene.camera.target);
        Assert.False(IRDSStatistics.canRace);
        scene.PlayToStart();
        Assert.Equal(1, starts);
        Assert.True(IRDSStatistics.canRace);

        // A restart in the countdown's last second runs one countdown, not two.
        IRDSStatistics.RestartRaceWithoutDestroyingCars();
        scene.Play(10);
        Assert.Equal(2, starts);
    }

    [Fact]
    public void OtherScriptsReadAndSetTheRaceState()
    {
        using RaceScene scene = new RaceScene();
        IRDSCarControllerAI car = scene.AddCar("Car", 40, player: true);
        scene.Play(0.25f);
        Assert.Same(scene.statistics, IRDSStatistics.instance);
        Assert.Same(scene.camera, scene.statistics.GetCarCamera());
        Assert.False(IRDSStatistics.GetCanRace());

        IRDSStatistics.SetCanRace(true);
        scene.Play(0.25f);
        Assert.True(IRDSStatistics.GetCanRace());
        // One frame at 40 m/s drives 10 m, so the distance still to go over two 100 m laps is 2 ×
        // 100 − 10 = 190.
        Assert.Equal(190, car.GetPosition());
    }
}
