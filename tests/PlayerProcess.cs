using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the start program as a player runs it: in its own process, with a fresh data folder, the
/// typed commands of a script, and its whole output to read.
/// </summary>
public sealed class PlayerProcess
{
    public PlayerProcess()
    {
        this.DataPath = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(this.DataPath);
    }

    /// <summary>
    /// Store products this test marks paid (comma-separated) before the game starts, through the PaidStore
    /// host, which also obeys the script's `paid PRODUCT` lines; not that host when null.
    /// </summary>
    public string PaidProducts { get; set; }

    /// <summary>
    /// The device's language (the start program's --language); English when null.
    /// </summary>
    public string Language { get; set; }

    /// <summary>
    /// The folder behind the game's persistentDataPath.
    /// </summary>
    public string DataPath { get; }

    /// <summary>
    /// Starts the game as on a device whose player finished the tutorial in an earlier run.
    /// </summary>
    public void FinishTutorial()
    {
        File.AppendAllText(Path.Combine(this.DataPath, "PlayerPrefs.txt"), "TkTutorialStatus\t1\n");
    }

    /// <summary>
    /// Plays the commands up to the parents lock, reads its question as an adult would, then plays
    /// them again from the same start (runs repeat exactly) answering it, and goes on with the rest.
    /// </summary>
    public string RunAnsweringParentsLock(string[] untilLock, params string[] afterAnswer)
    {
        string start = this.DataPath + "-start";
        CopyFolder(this.DataPath, start);
        string question = this.Run(untilLock.Concat(new[] { "show ParentsLockQuestion" }).ToArray());
        Match sum = Regex.Match(question, @"how much is (\d+) \+ (\d+)");
        Directory.Delete(this.DataPath, true);
        CopyFolder(start, this.DataPath);
        int answer = int.Parse(sum.Groups[1].Value) + int.Parse(sum.Groups[2].Value);
        return this.Run(untilLock.Concat(new[] { "press ParentsLockAnswer_" + answer }).Concat(afterAnswer).ToArray());
    }

    private static void CopyFolder(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
    }

    /// <summary>
    /// Boots the game, types the commands and returns everything it printed.
    /// </summary>
    public string Run(params string[] commands)
    {
        string script = Path.Combine(this.DataPath, "script.txt");
        File.WriteAllLines(script, commands);
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };
        if (this.PaidProducts != null)
        {
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PaidStore.dll"));
            start.ArgumentList.Add(this.PaidProducts);
        }
        else
        {
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        }
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(this.DataPath);
        if (this.Language != null)
        {
            start.ArgumentList.Add("--language");
            start.ArgumentList.Add(this.Language);
        }
        start.ArgumentList.Add(script);
        using (Process process = Process.Start(start))
        {
            System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            if (!process.WaitForExit(300000))
            {
                process.Kill();
            }
            return output + error.Result;
        }
    }
}
