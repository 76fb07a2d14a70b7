using System;
using System.IO;
using System.Linq;
using UnityEngine.Purchasing;

/// <summary>
/// For tests only: marks the store products named in the first argument (comma-separated) paid,
/// as a test's own call, then runs the start program with the other arguments, the script (the
/// last) read through standard input: a script line `paid PRODUCT` marks that product paid when the
/// run reaches it.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        foreach (string productId in args[0].Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            StandInStore.MarkPaidForTest(productId);
        }
        Console.SetIn(new PaidLines(File.OpenText(args[args.Length - 1])));
        return Player.Program.Main(args.Skip(1).Take(args.Length - 2).ToArray());
    }

    /// <summary>
    /// The script as the start program reads it, with its `paid PRODUCT` lines taken out and carried out.
    /// </summary>
    private sealed class PaidLines : TextReader
    {
        private readonly TextReader script;

        public PaidLines(TextReader script)
        {
            this.script = script;
        }

        public override string ReadLine()
        {
            string line = this.script.ReadLine();
            while (line != null && line.StartsWith("paid "))
            {
                StandInStore.MarkPaidForTest(line.Substring(5));
                line = this.script.ReadLine();
            }
            return line;
        }
    }
}
