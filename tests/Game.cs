using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example, the host, as a player would: its commands in, what it prints out.
public static class Game
{
    public const string ToLevel1 = "wait 3.5\ntap 240 540\nwait 0.1\n";

    public static string Run(string commands, string prefs = null)
    {
        prefs ??= Path.GetTempFileName();
        var start = new ProcessStartInfo("dotnet", $"exec \"{Path.Combine(System.AppContext.BaseDirectory, "example.dll")}\" \"{prefs}\"")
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
