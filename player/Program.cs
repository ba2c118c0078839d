// The example host's entry point: options, then one command a line on stdin.
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        const string Usage = "commands: tap NAME | click PATH | drag ITEM TARGET | wait SECONDS | show | quit";

        public static int Main(string[] args)
        {
            string data = "save";
            SystemLanguage language = SystemLanguage.Japanese;
            bool autotest = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // Any value other than "zh", e.g. "ja" or "en", selects Japanese.
                    case "--lang": language = args[++i] == "zh" ? SystemLanguage.ChineseSimplified : SystemLanguage.Japanese; break;
                    case "--data": data = args[++i]; break;
                    case "--autotest": autotest = true; break;
                    // An unknown argument prints the usage and exits with code 2 before any engine
                    // starts.
                    default:
                        Console.Error.WriteLine("usage: player [--lang ja|zh] [--data DIR] [--autotest]");
                        return 2;
                }
            }
            // Always starts in Title, the default scene of Host.Start.
            Host.Start(data, language, autotest);
            // In autotest mode stdin is never read; the exit code comes from RunAutoTest.
            if (autotest) return RunAutoTest();

            Console.WriteLine(Usage);
            // The state is printed once before the first command, so a driver can read it without
            // sending show.
            Console.Write(Host.Show());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Splits on spaces only, with runs of spaces collapsed; tabs stay inside words.
                string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                // Find's ArgumentException, a missing word's IndexOutOfRangeException and a bad
                // number's FormatException are printed and the loop goes on. Any other exception
                // passes the filter and ends the program.
                try
                {
                    switch (words[0])
                    {
                        // tap takes one word and ignores the rest, while click rejoins all the
                        // words, so only click can reach paths with spaces, such as those starting
                        // "Main Camera/".
                        case "tap": Host.Tap(words[1]); break;
                        case "click": Host.Click(string.Join(" ", words, 1, words.Length - 1)); break;
                        case "drag": Host.Drag(words[1], words[2]); break;
                        // Invariant parsing: "wait 2.5" advances two and a half seconds.
                        case "wait": Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                        case "show": Console.Write(Host.Show()); break;
                        case "quit": return 0;
                        default: Console.WriteLine(Usage); break;
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            // End of input also ends the program with exit code 0.
            return 0;
        }

        /// <summary>Runs frames until the runner shows AutoTestEndCanvas (at most an hour of game time).</summary>
        static int RunAutoTest()
        {
            // 60 * 3600 = 216000 frames, with a check after each one.
            for (int frame = 0; frame < 60 * 3600; frame++)
            {
                EngineLoop.RunFrame();
                // Instantiated prefabs carry the "(Clone)" suffix, so the name searched for
                // includes it.
                if (GameObject.Find("AutoTestEndCanvas(Clone)") != null)
                {
                    Console.WriteLine("autotest finished: " + Application.persistentDataPath + "/AutoTestResult");
                    return 0;
                }
            }
            // Running out of frames gives exit code 1.
            Console.Error.WriteLine("autotest did not finish");
            return 1;
        }
    }
}
