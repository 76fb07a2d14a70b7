using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// For tests only: marks the store products named in the first argument (comma-separated) paid,
/// as a test's own call, then runs the start program with the other arguments (--data FOLDER
/// SCRIPT). A script line `paid PRODUCT` marks that product paid when the run reaches it.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        foreach (string productId in args[0].Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            StandInStore.MarkPaidForTest(productId);
        }
        StandInPlayer.PersistentDataPath = args[2];
        Game.Boot();
        CommandRunner runner = new CommandRunner(Console.Out);
        foreach (string line in File.ReadLines(args[3]).TakeWhile(line => !runner.Finished))
        {
            if (line.StartsWith("paid "))
            {
                StandInStore.MarkPaidForTest(line.Substring(5));
            }
            else
            {
                runner.Execute(line);
            }
        }
        return 0;
    }
}
