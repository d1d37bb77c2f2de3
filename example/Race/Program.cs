// Plays the engine's part for IRDSStatistics: builds the race scene, runs its frames until every car has
// ended its race, and prints the statistics' events as they come, then the final standings.
using System;
using System.Linq;
using UnityEngine;

// The manager, camera and statistics go under this root object, and the cars stay at the top level
// of the scene.
GameObject race = new GameObject("Race");
T AddUnderRace<T>(string name) where T : Component
{
    GameObject child = new GameObject(name);
    child.transform.parent = race.transform;
    return child.AddComponent<T>();
}

// Adding the component runs its Awake, which sets IRDSManager.instance, so the statistics and cars
// can reach the lap length from then on.
IRDSManager manager = AddUnderRace<IRDSManager>("IRDSManager");
manager.raceModes = IRDSManager.RaceModes.Race;
manager.lapLength = 500;
AddUnderRace<IRDSCarCamera>("IRDSCarCamera");
IRDSStatistics statistics = AddUnderRace<IRDSStatistics>("IRDSStatistics");
statistics.StartRace = new AudioClip { name = "StartRace", length = 0.5f };
statistics.StartRace2 = new AudioClip { name = "StartRace2", length = 1.5f };
// Three laps of 500 m make 1500 m, so at their speeds the Rival needs about 27.3 s of racing, the
// Player 30 s and the Backmarker about 33.3 s.
IRDSStatistics.totalLaps = 3;

string[] names = { "Player", "Rival", "Backmarker" };
float[] speeds = { 50, 55, 45 };
for (int i = 0; i < names.Length; i++)
{
    GameObject car = new GameObject(names[i]);
    car.AddComponent<IRDSCarControllerAI>().speed = speeds[i];
    IRDSCarControllInput inputs = car.AddComponent<IRDSCarControllInput>();
    inputs.soundController = car.AddComponent<IRDSSoundController>();
    // Only the first car is the player's, so the manager's Start makes it the current car whose
    // events are printed.
    inputs.carPilot = i == 0;
    car.AddComponent<Drivetrain>();
}

void Print(string text) { Console.WriteLine("{0,6:F2}s  {1}", Time.time, text); }
statistics.onStartingInitialCount += () => Print("countdown starts");
statistics.onInitialCounting += count => Print(count < 0 ? "countdown over" : "countdown " + count);
statistics.onRaceStart += () => Print("race started");
statistics.onCurrentCarPositionChange += position => Print("current car's position: " + position);
statistics.onCurrentCarLapCompleted += lap => Print("current car's lap: " + lap);
statistics.onCurrentCarWrongWay += wrongWay => Print("current car's wrong way: " + wrongWay);

// The body runs before the first check, so the first frame's Start calls have filled the driver
// list before GetAllDrivers is asked; each frame lasts 0.02 s.
do
{
    Engine.PlayFrame(1 / 50f);
}
while (statistics.GetAllDrivers().Any(car => !car.GetEndRace()));
// The standings are brought up to date once more, so the list below shows the order at the finish.
IRDSStatistics.ForceStandingsUpdate();

Console.WriteLine("Final standings:");
foreach (IRDSCarControllerAI car in statistics.GetAllDrivers())
{
    Console.WriteLine("{0}. {1,-10} laps {2}  total time {3:F2}s", car.racePosition, car.name, car.GetLap(), car.GetTotalTime());
}
Console.WriteLine("Current car's total time: " + statistics.GetCurrentCarTotalTimeString());
