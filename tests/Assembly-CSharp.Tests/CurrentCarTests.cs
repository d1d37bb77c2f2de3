/*
 * Checks what the statistics report about the current car: the events that follow whichever car is
 * made current, the total time string, and the end of a car's race after the last lap. Each test
 * builds a RaceScene and plays it in 0.25 s frames, with laps of 100 m and two laps to a race.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CurrentCarTests
{
    [Fact]
    public void CurrentCarEventsFollowTheCarThatIsMadeCurrent()
    {
        using RaceScene scene = new RaceScene();
        IRDSStatistics statistics = scene.statistics;
        IRDSCarControllerAI player = scene.AddCar("Player", 50, player: true);
        IRDSCarControllerAI rival = scene.AddCar("Rival", 100);
        scene.PlayToStart();
        List<string> events = new List<string>();
        statistics.onCurrentCarChanged += () => events.Add("changed");
        statistics.onCurrentCarPositionChange += position => events.Add("position " + position);
        statistics.onCurrentCarLapCompleted += lap => events.Add("lap " + lap);
        statistics.onCurrentCarWrongWay += wrongWay => events.Add("wrong way " + wrongWay);

        // Switching the current car after the start moves every current-car event over to the
        // rival, which at 100 m/s covers the 100 m lap in the next second.
        IRDSStatistics.SetCurrentCar(rival);
        scene.Play(1);
        rival.speed = -10;
        scene.Play(1);
        // The switch first reports the rival's position 2 and then the changed event; the rival
        // then takes first place and reaches lap 2, and its negative speed gives a single wrong
        // way True.
        Assert.Equal(new[] { "position 2", "changed", "lap 1", "position 1", "lap 2", "wrong way True" }, events);
        Assert.Same(rival, IRDSStatistics.GetCurrentCar());
        Assert.True(rival.GetCarInputs().soundController.currentCar);
        Assert.Equal(1, statistics.GetCurrentCarPosition());
        // The rival has not finished, so GetTotalTime counts from its start time, which this shows
        // is the race's start time.
        Assert.Equal(Time.time - IRDSStatistics.raceStartTime, statistics.GetCurrentCarTotalTime());
        Assert.False(statistics.GetCurrentCarEndRace());
    }

    [Fact]
    public void TotalTimeStringShowsDaysAndHoursOnlyPastAnHour()
    {
        using RaceScene scene = new RaceScene();
        IRDSCarControllerAI car = scene.AddCar("Car", 0, player: true);
        // Before the countdown ends canRace is false and the total time is 0.
        Assert.Equal("00:00:00", scene.statistics.GetCurrentCarTotalTimeString());
        scene.PlayToStart();
        car.SetStartTime(Time.time - 65.5f);
        // 65.5 s reads as minutes, seconds and hundredths: 01, 05 and 50.
        Assert.Equal("01:05:50", scene.statistics.GetCurrentCarTotalTimeString());
        car.SetStartTime(Time.time - 3725.5f);
        // Past an hour two more fields lead: 3725.5 s is 0 days, 1 h, 2 min and 5.5 s.
        Assert.Equal("00:01:02:05:50", scene.statistics.GetCurrentCarTotalTimeString());
    }

    [Fact]
    public void CarEndsItsRaceAfterTotalLapsAndItsTimeStops()
    {
        using RaceScene scene = new RaceScene();
        IRDSCarControllerAI car = scene.AddCar("Car", 100, player: true);
        int laps = 0;
        car.onLapCompleted += () => laps++;
        scene.PlayToStart();
        scene.Play(1);
        // At 100 m/s the first second ends lap 1 exactly on the line, so lap becomes 2 with one
        // lap event and the race goes on.
        Assert.Equal((2, 1, false), (car.GetLap(), laps, car.GetEndRace()));
        scene.Play(3);
        Assert.Equal((2, 2, true), (car.GetLap(), laps, scene.statistics.GetCurrentCarEndRace()));
        // The second lap ends 2 s after the start and endRace freezes the time there, so the last
        // 2 s played add nothing.
        Assert.Equal(2, car.GetTotalTime());
    }
}
