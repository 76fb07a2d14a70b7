using System;
using System.Diagnostics;
using System.IO;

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
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(this.DataPath);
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
