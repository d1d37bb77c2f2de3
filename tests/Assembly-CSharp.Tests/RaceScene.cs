using System;
using UnityEngine;
using Xunit;

// The stand-in's scene and the scripts' statics are global: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh race scene, as a Unity scene holds it: a root with the manager, the camera and the statistics under it,
// and the cars beside it. A lap is 100 m; frames last 0.25 s, and the countdown ends 4.25 s after the first one.
sealed class RaceScene : IDisposable
{
    public readonly GameObject race = new GameObject("Race");
    public readonly IRDSManager manager;
    public readonly IRDSCarCamera camera;
    public readonly IRDSStatistics statistics;

    public RaceScene()
    {
        // These statics outlive a scene, so each new scene puts them back.
        IRDSStatistics.SetCurrentCar(null);
        IRDSStatistics.totalLaps = 2;
        IRDSStatistics.racePositionFlag = 0;
        IRDSCarCamera.initialView = false;
        manager = AddUnderRace<IRDSManager>();
        manager.lapLength = 100;
        camera = AddUnderRace<IRDSCarCamera>();
        statistics = AddUnderRace<IRDSStatistics>();
        statistics.StartRace = new AudioClip { length = 1.5f };
        statistics.StartRace2 = new AudioClip { length = 1.5f };
    }

    T AddUnderRace<T>() where T : Component
    {
        GameObject child = new GameObject(typeof(T).Name);
        child.transform.parent = race.transform;
        return child.AddComponent<T>();
    }

    public IRDSCarControllerAI AddCar(string name, float speed, bool player = false, bool drivetrain = true)
    {
        GameObject car = new GameObject(name);
        IRDSCarControllerAI ai = car.AddComponent<IRDSCarControllerAI>();
        ai.speed = speed;
        IRDSCarControllInput inputs = car.AddComponent<IRDSCarControllInput>();
        inputs.carPilot = player;
        inputs.soundController = car.AddComponent<IRDSSoundController>();
        if (drivetrain)
        {
            car.AddComponent<Drivetrain>();
        }
        return ai;
    }

    public void Play(float seconds)
    {
        // Since 0.25 is exact in binary, frames don't drift. A span that is not a multiple of 0.25
        // rounds up, so Play(0.3) plays two frames.
        for (float played = 0; played < seconds; played += 0.25f)
        {
            Engine.PlayFrame(0.25f);
        }
    }

    public void PlayToStart()
    {
        // By the end of these 17 frames the race is on, which the tests rely on.
        Play(4.25f);
    }

    public void Dispose()
    {
        // Every root is destroyed with all beneath it. A root met again through a child's
        // transform is destroyed once more, which changes nothing.
        foreach (Transform transform in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            UnityEngine.Object.DestroyImmediate(transform.root.gameObject);
        }
    }
}
