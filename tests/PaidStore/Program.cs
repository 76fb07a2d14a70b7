using System.Linq;
using UnityEngine.Purchasing;

/// <summary>
/// For tests only: marks the store products named in the first argument (comma-separated) paid,
/// as a test's own call, then runs the start program with the other arguments.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        foreach (string productId in args[0].Split(','))
        {
            StandInStore.MarkPaidForTest(productId);
        }
        return Player.Program.Main(args.Skip(1).ToArray());
    }
}
