// Stand-in for the Unity player: `dotnet run --project stubs/Player [script]` opens the boot scene, runs frames
// and takes the commands of PlayerHost (one a line) from the script file or standard input.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        // The platform the player was built for, e.g. PLAYER_PLATFORM=Android for the sign-in SDK build (GacConfig PlatformSDK 1).
        string platform = Environment.GetEnvironmentVariable("PLAYER_PLATFORM");
        if (platform != null) UnityEngine.Application.platform = (UnityEngine.RuntimePlatform)Enum.Parse(typeof(UnityEngine.RuntimePlatform), platform);
        // A built player's data folder, beside it, without the loose Resources files (those are packed into the build).
        UnityEngine.Application.SetDataPath(Path.Combine(AppContext.BaseDirectory, "Player_Data"));
        PlayerHost.Boot(Environment.GetEnvironmentVariable("PLAYER_DATA"));
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while (!PlayerHost.Quit && (line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            string output = PlayerHost.Execute(line);
            if (output.Length > 0) Console.Write(output);
            Console.Out.Flush();
        }
        return 0;
    }
}
