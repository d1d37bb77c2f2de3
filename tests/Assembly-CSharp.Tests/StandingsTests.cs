/*
 * Checks how the standings are ranked and told, with four cars in a one-lap race of 100 m in each
 * race mode. After the countdown each test plays 1.5 s, forces a standings update and reads the
 * order of GetAllDrivers.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class StandingsTests
{
    // Added in the order C, D, B, A, C the player's; one lap. A (80 m/s) ends its race exactly on the line 1.25 s
    // after the start, B (70 m/s) 5 m past it at 1.5 s, so B is further on but slower; C and D still drive.
    static IRDSCarControllerAI[] AddFourCars(RaceScene scene)
    {
        IRDSStatistics.totalLaps = 1;
        return new[] { scene.AddCar("C", 10, player: true), scene.AddCar("D", 20), scene.AddCar("B", 70), scene.AddCar("A", 80) };
    }

    static string Standings(RaceScene scene)
    {
        return string.Join(" ", scene.statistics.GetAllDrivers().Select(car => car.name));
    }

    [Fact]
    public void PlainRaceRanksFinishedCarsByTotalTimeThenTheRestByTrackPositionAndTellsEveryone()
    {
        using RaceScene scene = new RaceScene();
        IRDSCarControllerAI[] cars = AddFourCars(scene);
        Dictionary<IRDSCarControllerAI, int> told = new Dictionary<IRDSCarControllerAI, int>();
        int changes = 0, anyCarChanges = 0, carsTold = 0;
        foreach (IRDSCarControllerAI car in cars)
        {
            car.onPositionChanged += position =>
            {
                told[car] = position;
                carsTold++;
            };
        }
        scene.statistics.onRacePositionChanged += (oldPosition, newPosition) => changes++;
        scene.statistics.onRacePositionChangedAnyCar += () => anyCarChanges++;

        scene.PlayToStart();
        scene.Play(1.5f);
        IRDSStatistics.ForceStandingsUpdate();
        // A and B have finished and rank by total time, 1.25 s before 1.5 s; D at 20 m/s is ahead
        // of C at 10 m/s on the track.
        Assert.Equal("A B D C", Standings(scene));
        IRDSCarControllerAI[] drivers = scene.statistics.GetAllDrivers();
        for (int i = 0; i < drivers.Length; i++)
        {
            Assert.Equal(i + 1, drivers[i].racePosition);
            Assert.Equal(i + 1, drivers[i].GetCarInputs().soundController.racePosition);
            // Each car's place reaches its racePosition, its sound controller and its own position
            // event.
            Assert.Equal(i + 1, told[drivers[i]]);
        }
        // Every per-car position notice is matched by one race-wide change event.
        Assert.Equal(carsTold, changes);
        // The any-car event fires at least twice but never more often than the per-car changes.
        Assert.InRange(anyCarChanges, 2, changes);
    }

    [Theory]
    [InlineData(IRDSManager.RaceModes.LastManStanding, "A B D C")]
    [InlineData(IRDSManager.RaceModes.SpeedTrap, "D C B A")]
    [InlineData(IRDSManager.RaceModes.CaptureTheFlag, "B A D C")]
    public void EachRaceModeRanksByItsOwnRule(IRDSManager.RaceModes mode, string standings)
    {
        using RaceScene scene = new RaceScene();
        scene.manager.raceModes = mode;
        IRDSCarControllerAI[] cars = AddFourCars(scene);
        scene.PlayToStart();
        scene.Play(1.5f);
        cars[0].speedTrapPoints = 1;
        cars[1].speedTrapPoints = 3;
        cars[2].haveTheFlag = true;
        scene.statistics.GetAllDriversList().Reverse(); // the order the list had plays no part
        IRDSStatistics.ForceStandingsUpdate();
        // Speed Trap ranks by points, D's 3 before C's 1, with B ahead of A at 0 points; Capture
        // the Flag puts the flag holder B first and the rest as in a plain race.
        Assert.Equal(standings, Standings(scene));
        // The flag position is 1 only in Capture the Flag and stays 0 in the other modes.
        Assert.Equal(mode == IRDSManager.RaceModes.CaptureTheFlag ? 1 : 0, IRDSStatistics.racePositionFlag);
    }
}
