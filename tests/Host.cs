using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host as a player would, feeds it commands and returns what it printed.</summary>
static class Host
{
    /// <summary>A fresh PlayerPrefs file holding the given "key type value" lines (type i, f or s).</summary>
    public static string Prefs(params string[] lines)
    {
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        File.WriteAllLines(path, lines.Select(l => l.Split(' ')).Select(p => string.Join(" ", p.SkipLast(2)) + "\t" + p[^2] + "\t" + p[^1]));
        return path;
    }

    public static string Run(string commands, string prefs = null, string args = "")
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll") + " " + args)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        start.Environment["PLAYERPREFS"] = prefs ?? Prefs();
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

    /// <summary>The last block that "show NAME" printed.</summary>
    public static string Shown(string output, string name)
    {
        string[] lines = output.Split('\n');
        int at = Array.FindLastIndex(lines, l => l.StartsWith(name + " active="));
        Assert.True(at >= 0, name + " was not shown");
        return string.Join("\n", lines.Skip(at).Take(1).Concat(lines.Skip(at + 1).TakeWhile(l => l.StartsWith("  "))));
    }
}
