using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host as a player would, feeds it commands and returns what it printed.</summary>
static class Host
{
    public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")); }

    public static string Run(string commands, string prefs = null, string args = "")
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " " + args)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        start.Environment["PLAYERPREFS"] = prefs ?? NewPrefs();
        using (Process p = Process.Start(start))
        {
            p.StandardInput.Write(commands.Replace("; ", "\n"));
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.DoesNotContain("Exception", output);
            return output;
        }
    }
}
