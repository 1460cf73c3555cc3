// Test helper: boots the Player in-process (fresh runtime, persistentDataPath in a new temp folder, boot scene
// mainScene open) and drives it with the Player's own commands.
using System;
using System.IO;
using UnityEngine;

public static class TestHost
{
    public static string DataPath { get; private set; }

    public static void Boot()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        PlayerHost.Boot(DataPath);
    }

    /// <summary>One Player command (wait, click, type, gui, key, show, quit); returns what it prints.</summary>
    public static string Run(string command) { return PlayerHost.Execute(command); }

    /// <summary>n frames at the Player's step, without waiting for the wall clock.</summary>
    public static void Frames(int n) { for (int i = 0; i < n; i++) Runtime.Step(PlayerHost.FrameStep); }

    /// <summary>The Player's `wait`: frames for that many seconds at wall-clock pace.</summary>
    public static void Wait(float seconds) { Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

    public static string Show() { return PlayerHost.Show(); }
}
