using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts a new player in a new scene: the host's scene, driven through frames.
public abstract class GameTest
{
    protected GameTest()
    {
        // Deleting the prefs is what makes each test a new player; only ContinueSavedGame builds
        // again on kept prefs.
        PlayerPrefs.DeleteAll();
        DataManager.language = SystemLanguage.English;  // the tests read the English texts, whatever LANG is
        GameScene.Build();
        Step();
    }

    protected static DataManager Data { get { return Singleton<DataManager>.Instance; } }
    protected static GameManager Game { get { return SingletonMono<GameManager>.Instance; } }
    protected static UIManager UI { get { return SingletonMono<UIManager>.Instance; } }
    protected static UnitManager Units { get { return SingletonMono<UnitManager>.Instance; } }

    protected static void Step(float seconds = GameScene.FRAME_TIME)
    {
        GameScene.Run(seconds, null);
    }

    // Runs frames until the condition holds; false when the time runs out first.
    protected static bool RunUntil(Func<bool> condition, float maxSeconds)
    {
        // The condition is checked before each frame and once more after the last, so a frame that
        // makes it true at the deadline still counts.
        for (float time = 0f; time < maxSeconds; time += GameScene.FRAME_TIME)
        {
            if (condition())
            {
                return true;
            }

            EngineLoop.Step(GameScene.FRAME_TIME);
        }

        return condition();
    }

    protected static bool IsOpen(string popup)
    {
        return GameObject.Find("/UI Root/Popup/" + popup).activeSelf;
    }
}
