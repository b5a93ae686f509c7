using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example, the host, as a player would: its commands in, what it prints out.
public static class Game
{
    // From the menu's start to level 1, once the buttons have settled.
    public const string ToLevel1 = "wait 3.5\ntap 240 540\nwait 0.1\n";
    // A fast straight upward swipe from the throw view.
    public const string FastThrow = "touch 240 300\nmove 240 350\nup\n";
    // With the phone tilted, buys the guaranteed hit from the rack, then tilts back.
    public const string BuyHit = "tilt -1\nwait 0.3\ntap 240 478\ntap 120 234\ntilt 0\nwait 0.3\n";

    public static string Prefs(string lines = "")
    {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, lines);
        return path;
    }

    public static string Run(string commands, string prefs = null)
    {
        var example = Path.Combine(System.AppContext.BaseDirectory, "example.dll");
        var start = new ProcessStartInfo("dotnet", $"exec \"{example}\" \"{prefs ?? Prefs()}\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        using var process = Process.Start(start);
        process.StandardInput.Write(commands);
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }
}
