using System;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start program: plays the Unity player's part. It registers the scenes, loads scene 0, runs
    /// frames at the stand-in's fixed step and takes typed commands from standard input or a script
    /// file. Usage: Player [--data FOLDER] [--language NAME] [SCRIPT]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    StandInPlayer.PersistentDataPath = args[++i];
                }
                else if (args[i] == "--language" && i + 1 < args.Length)
                {
                    string language = args[++i];
                    StandInPlayer.SystemLanguage = Enum.IsDefined(typeof(SystemLanguage), language) ? Enum.Parse<SystemLanguage>(language) : SystemLanguage.Unknown;
                }
                else
                {
                    script = args[i];
                }
            }
            Game.Boot();
            CommandRunner runner = new CommandRunner(Console.Out);
            using (TextReader reader = script != null ? File.OpenText(script) : Console.In)
            {
                string line;
                while (!runner.Finished && (line = reader.ReadLine()) != null)
                {
                    runner.Execute(line);
                }
            }
            return 0;
        }
    }
}
