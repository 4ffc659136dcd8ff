// The game as a user plays it: the host's commands on a fresh engine, booted from the title to Main.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using Xunit;

public abstract class Game : World
{
    protected readonly List<string> output = new List<string>();
    protected Host host;

    /// <summary>Title → tap the title → Main, with random captures off so kills stay predictable.</summary>
    protected void Boot()
    {
        host = new Host(output.Add);
        host.Start();
        Run("wait 2", "call TitleSceneManager.TouchTitile", "wait 3");
        Assert.Equal("Main", Engine.ActiveScene);
        GameControl.monsterGetControl.chanceValue = 0;
    }

    /// <summary>Quits and starts the app again on the same save folder, at its title.</summary>
    protected void Relaunch()
    {
        Assert.Empty(Engine.Errors);   // Reset forgets them
        ResetEngine();
        host = new Host(output.Add);
        host.Start();
    }

    /// <summary>The mixer's BGM and SE volumes, in decibels.</summary>
    protected static void Mixer(UnityEngine.Audio.AudioMixer mixer, float bgmDb, float seDb)
    {
        Assert.True(mixer.GetFloat("BGM", out float bgm));
        Assert.True(mixer.GetFloat("SE", out float se));
        Assert.Equal(bgmDb, bgm, 3);
        Assert.Equal(seDb, se, 3);
    }

    /// <summary>Commands that print nothing when they work (wait, tap, call …).</summary>
    protected void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            int before = output.Count;
            Assert.True(host.Execute(line), line);
            Assert.True(output.Count == before, line + ": " + string.Join(" | ", output.Skip(before)));
        }
    }

    protected List<string> Screen()
    {
        int before = output.Count;
        host.Execute("screen");
        return output.Skip(before).ToList();
    }

    protected string Get(string path)
    {
        host.Execute("get " + path);
        return output.Last();
    }

    /// <summary>Taps one at a time until the condition holds.</summary>
    protected void TapUntil(Func<bool> done, int most = 400)
    {
        for (int i = 0; i < most && !done(); i++) Run("tap");
        Assert.True(done(), "still not done after " + most + " taps");
    }

    protected static StageControl Stage { get { return GameControl.stageControl; } }

    /// <summary>Taps through the stage's ten kills to its boss.</summary>
    protected void TapToBoss()
    {
        TapUntil(() => Stage.GetBossFlg());
        Run("wait 0.5");
    }
}
