/*
 * Checks which cars make up the driver list: those found when the race starts, opponents added or
 * removed later, and the cars taken out by DestroyAllCars. A single 0.25 s frame is enough, since
 * it runs the manager's Start that builds the list.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DriverListTests
{
    [Theory]
    [InlineData(true, "Car External PlayerCop")]
    [InlineData(false, "Car External Cop PlayerCop")]
    public void DriverListTakesCarsWithPhysicsAndLeavesAICopsOutWhileAsked(bool dontAddCops, string drivers)
    {
        using RaceScene scene = new RaceScene();
        // A car joins only with a Drivetrain or with isExternalCarPhysics set, so Bare never does;
        // AI cops stay out while dontAddCops is set, but the player's cop is always kept.
        scene.statistics.dontAddCops = dontAddCops;
        scene.AddCar("Car", 0);
        scene.AddCar("External", 0, drivetrain: false).isExternalCarPhysics = true;
        scene.AddCar("Bare", 0, drivetrain: false);
        scene.AddCar("Cop", 0).copMode = true;
        scene.AddCar("PlayerCop", 0, player: true).copMode = true;
        scene.Play(0.25f);
        Assert.Equal(drivers, string.Join(" ", scene.statistics.GetAllDriversList().Select(car => car.name)));
    }

    [Fact]
    public void OpponentsAreAddedOnceWithTheirPhysicsAndRemoved()
    {
        using RaceScene scene = new RaceScene();
        IRDSCarControllerAI player = scene.AddCar("Player", 0, player: true);
        scene.Play(0.25f);
        IRDSCarControllerAI late = scene.AddCar("Late", 0);
        scene.statistics.AddOpponent(late);
        // Adding the same car twice lists it once, and a car without physics is turned away.
        scene.statistics.AddOpponent(late);
        scene.statistics.AddOpponent(scene.AddCar("Bare", 0, drivetrain: false));
        Assert.Equal(new[] { player, late }, scene.statistics.GetAllDrivers());
        scene.Play(0.25f);
        // Both cars stand still, so the late car, added second, is ranked second once a frame has
        // updated the standings.
        Assert.Equal(2, scene.statistics.GetCarPosition(late));
        Assert.True(scene.statistics.RemoveOpponent(late));
        // Removal reports true only for a car that was in the list.
        Assert.False(scene.statistics.RemoveOpponent(late));
        Assert.Equal(new[] { player }, scene.statistics.GetAllDriversList());
    }

    [Fact]
    public void DestroyAllCarsTakesEveryListedCarsWholeObjectOutOfTheScene()
    {
        using RaceScene scene = new RaceScene();
        IRDSCarControllerAI player = scene.AddCar("Player", 0, player: true);
        GameObject truck = new GameObject("Truck");
        scene.AddCar("Cab", 0).transform.parent = truck.transform;
        IRDSCarControllerAI bare = scene.AddCar("Bare", 0, drivetrain: false);
        scene.Play(0.25f);
        IRDSStatistics.DestroyAllCars();
        Assert.Empty(scene.statistics.GetAllDrivers());
        // Cab's parent Truck goes with it, so the car's whole root object leaves the scene; Bare
        // was never listed and survives.
        Assert.False(truck || player.gameObject);
        Assert.Equal(new[] { bare }, Object.FindObjectsOfType(typeof(IRDSCarControllerAI)));
    }
}
