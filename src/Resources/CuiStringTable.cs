using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SollaTro
{
    /// <summary>
    /// The one string table (Resources/CuiStrings.txt, embedded): "ID=text" lines, and image names alone on a line.
    /// Names no WPF type, so that the string look-ups run without WPF.
    /// </summary>
    internal static class CuiStringTable
    {
        private static readonly Dictionary<string, string> s_Strings = new Dictionary<string, string>();
        private static readonly HashSet<string> s_Images = new HashSet<string>();

        static CuiStringTable()
        {
            using (Stream stream = typeof(CuiStringTable).Assembly.GetManifestResourceStream("CuiStrings.txt"))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0 || line[0] == '#')
                        continue;
                    int eq = line.IndexOf('=');
                    if (eq < 0)
                        s_Images.Add(line.Trim());
                    else
                        s_Strings[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            }
        }

        /// <summary>Makes sure the table is loaded.</summary>
        public static void Load()
        {
        }

        /// <summary>The text of the id, or null for an id the table does not hold.</summary>
        public static string GetString(string id)
        {
            string text;
            return id != null && s_Strings.TryGetValue(id, out text) ? text : null;
        }

        public static IEnumerable<string> Images
        {
            get { return s_Images; }
        }

        public static bool IsImage(string name)
        {
            return name != null && s_Images.Contains(name);
        }
    }
}
