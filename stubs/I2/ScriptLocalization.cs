// Stand-in for I2 Localization's ScriptLocalization: terms read once from the I2Languages.txt shipped with the game.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        static Dictionary<string, string> terms;

        public static string Get(string term)
        {
            if (terms == null)
            {
                terms = new Dictionary<string, string>();
                // The terms come from one file, read once on the first call, with no choice of
                // language; I2 Localization translates into the current language.
                string path = Path.Combine(AppContext.BaseDirectory, "I2Languages.txt");
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                            terms[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
            }
            string text;
            return terms.TryGetValue(term, out text) ? text : term;
        }
    }
}
