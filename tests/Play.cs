// Helpers for the tests: they drive the example host as a player would, one frame at a time.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string Do(string command) => Host.Command(command);

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Text(string name) => Get<TMP_Text>(name).text;

    public static string Scene() => SceneManager.GetActiveScene().name;

    public static Transform Player() => GameObject.Find("Player").transform;

    /// <summary>Runs frames until done, for at most this much simulated time.</summary>
    public static bool Until(Func<bool> done, float seconds = 30)
    {
        for (float time = 0; time < seconds && !done(); time += 0.02f) Engine.Frame();
        return done();
    }

    /// <summary>Clicks every 0.1 s, which finishes and dismisses dialogue lines, until done.</summary>
    public static void ClickUntil(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Do("click");
            Do("wait 0.1");
        }
        Assert.True(done());
    }

    /// <summary>Starts a fight and clicks through its opening lines; the boss can be left out.</summary>
    public static void Fight(string scene, bool withBoss = true)
    {
        Host.Start(scene);
        if (!withBoss) UnityEngine.Object.Destroy(GameObject.Find("Phase1"));
        ClickUntil(() => Get<CharacterMovement>("Player").enabled);
    }
}
