// Stand-in for the game server: finds the repo root (first folder up holding 001_GameLogic) and reads
// the client's config tables Resources/Cfg/Tgt/<path>.txt (tab-separated, header row, CRLF rows), so
// prices and awards agree with what the client shows. A missing table reads as no rows.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public static class Tables
    {
        public static string Root;

        public static string FindRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                DirectoryInfo d = new DirectoryInfo(start);
                while (d != null)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "001_GameLogic")))
                        return d.FullName;
                    d = d.Parent;
                }
            }
            throw new DirectoryNotFoundException("no folder holding 001_GameLogic above " + Directory.GetCurrentDirectory());
        }

        public static string Resources
        {
            get { return Path.Combine(Root, "001_GameLogic", "Resources"); }
        }

        static readonly Dictionary<string, List<Dictionary<string, string>>> ms_cache = new Dictionary<string, List<Dictionary<string, string>>>();

        /// <summary>Data rows (header excluded) keyed by column name.</summary>
        public static List<Dictionary<string, string>> Rows(string path)
        {
            lock (ms_cache)
            {
                List<Dictionary<string, string>> rows;
                if (ms_cache.TryGetValue(path, out rows))
                    return rows;
                rows = new List<Dictionary<string, string>>();
                string file = Path.Combine(Resources, "Cfg", "Tgt", path + ".txt");
                if (File.Exists(file))
                {
                    string[] lines = File.ReadAllText(file).TrimStart('\uFEFF').Split(new[] { "\r\n" }, StringSplitOptions.None);
                    string[] head = lines[0].Split('\t');
                    for (int i = 1; i < lines.Length; i++)
                    {
                        string[] cells = lines[i].Split('\t');
                        if (cells[0].Trim() == "")
                            continue;
                        Dictionary<string, string> row = new Dictionary<string, string>();
                        for (int c = 0; c < head.Length && c < cells.Length; c++)
                            row[head[c]] = cells[c];
                        rows.Add(row);
                    }
                }
                ms_cache[path] = rows;
                return rows;
            }
        }

        /// <summary>The first row whose column equals the value, or null.</summary>
        public static Dictionary<string, string> Find(string path, string column, string value)
        {
            foreach (Dictionary<string, string> row in Rows(path))
            {
                string v;
                if (row.TryGetValue(column, out v) && v == value)
                    return row;
            }
            return null;
        }

        public static int Int(Dictionary<string, string> row, string column, int fallback)
        {
            string v;
            int n;
            if (row != null && row.TryGetValue(column, out v) && int.TryParse(v, out n))
                return n;
            return fallback;
        }
    }
}
