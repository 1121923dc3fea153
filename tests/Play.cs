using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the example's scene on a fresh PlayerPrefs file and runs the example's player commands.
public class Play
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    public readonly StringWriter Screen = new StringWriter();
    public readonly Player Player;

    public Play()
    {
        Player = new Player(Screen);
        Boot();
    }

    public void Boot()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Prefs);
        UnityEngine.Random.InitState(1);
        Scene.Boot();
        Run("wait 1");
    }

    // What the game prints (Debug.Log, Debug.LogError) while run() runs.
    public static string Log(Action run)
    {
        TextWriter was = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { run(); } finally { Console.SetOut(was); }
        return log.ToString();
    }

    public string Run(params string[] lines)
    {
        Screen.GetStringBuilder().Clear();
        foreach (string line in lines)
        {
            Player.Execute(line);
        }
        return Screen.ToString();
    }
}
