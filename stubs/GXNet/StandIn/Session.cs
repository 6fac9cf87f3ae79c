// Stand-in for the host program's session state (not the real host): the settings store, the
// interactive flag, the answers to questions, the map picks, the messages the host would show
// and the ending of a GX (Abort, Cancel, Exit). gxhost sets it up before it starts a GX.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace StandIn
{
    /// <summary>How a GX ended: the codes iRunGX returns.</summary>
    public enum GXEnd { Done = 0, Failed = 1, Cancelled = -1 }

    /// <summary>Thrown by CSYS.Abort, Cancel and Exit to end the running GX.</summary>
    public class GXEndException : ApplicationException
    {
        public readonly GXEnd End;
        public GXEndException(GXEnd end, string message) : base(message ?? "") { End = end; }
    }

    /// <summary>An error of a host call (a missing file, symbol, map, ...): the GX may catch it;
    /// when it does not, the GX fails with its message.</summary>
    public class GXError : Exception
    {
        public GXError(string message) : base(message) { }
    }

    public static class Session
    {
        /// <summary>Raises an error of a host call.</summary>
        public static void Error(string message) { throw new GXError(message); }

        static readonly StringComparer NoCase = StringComparer.OrdinalIgnoreCase;
        static Dictionary<string, Dictionary<string, string>> settings = NewSettings();
        static readonly Queue<bool> answers = new Queue<bool>();
        static readonly Queue<double[]> picks = new Queue<double[]>();

        /// <summary>The project folder (CSYS.IGetPath, the working directory).</summary>
        public static string ProjectDir = Directory.GetCurrentDirectory();
        public static bool Interactive = true;
        /// <summary>Messages, questions and started GXs, as the host would show them.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>The error list (CSYS.iNumErrorsAP and kin).</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>How the running GX was told to end, if it was (kept even where the GX catches the exception).</summary>
        public static GXEnd? Ending;

        static Dictionary<string, Dictionary<string, string>> NewSettings()
        {
            return new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Starts a new session in the folder: the settings are those kept in DIR/gxhost.ini.</summary>
        public static void Start(string dir, bool interactive)
        {
            ProjectDir = Path.GetFullPath(dir);
            Directory.SetCurrentDirectory(ProjectDir);
            Interactive = interactive;
            settings = NewSettings();
            answers.Clear();
            picks.Clear();
            Errors.Clear();
            Ending = null;
            CurrentMap = null;
            StandIn.Databases.Reset();
            Maps.Reset();
            LoadSettings(IniPath);
        }

        public static string IniPath { get { return Path.Combine(ProjectDir, "gxhost.ini"); } }

        /// <summary>The map the host has open as the current map (a file path), or null.</summary>
        public static string CurrentMap;

        /// <summary>Opens a map file as the current map.</summary>
        public static void OpenMap(string file)
        {
            CurrentMap = Path.GetFullPath(Path.Combine(ProjectDir, file));
        }

        public static void AddAnswer(bool yes) { answers.Enqueue(yes); }
        public static void AddPick(double x, double y) { picks.Enqueue(new[] { x, y }); }

        /// <summary>The next answer to a host question; past the last one a question takes yes.</summary>
        public static bool NextAnswer() { return answers.Count == 0 || answers.Dequeue(); }

        /// <summary>The next point a user clicks on the map, or null when the pick is cancelled.</summary>
        public static double[] NextPick() { return picks.Count == 0 ? null : picks.Dequeue(); }

        public static void Print(string kind, string text)
        {
            Out.WriteLine(kind + ": " + text);
        }

        // ---- settings ----

        public static string Get(string group, string name)
        {
            Dictionary<string, string> g;
            string v;
            if (group != null && name != null && settings.TryGetValue(group, out g) && g.TryGetValue(name, out v))
                return v;
            return null;
        }

        public static void Set(string group, string name, string value)
        {
            Dictionary<string, string> g;
            if (!settings.TryGetValue(group, out g))
                settings[group] = g = new Dictionary<string, string>(NoCase);
            g[name] = value ?? "";
        }

        public static void ClearGroup(string group) { settings.Remove(group); }

        public static IEnumerable<KeyValuePair<string, string>> Group(string group)
        {
            Dictionary<string, string> g;
            return settings.TryGetValue(group, out g) ? new List<KeyValuePair<string, string>>(g) : new List<KeyValuePair<string, string>>();
        }

        /// <summary>Reads settings from an INI-style file: [GROUP] then NAME=VALUE lines. Only
        /// the group given (when not null) is taken.</summary>
        public static void LoadSettings(string file, string onlyGroup = null)
        {
            if (!File.Exists(file)) return;
            string group = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";")) continue;
                if (line.StartsWith("[") && line.EndsWith("]")) { group = line.Substring(1, line.Length - 2).Trim(); continue; }
                int eq = line.IndexOf('=');
                if (group == null || eq < 0) continue;
                if (onlyGroup != null && !NoCase.Equals(group, onlyGroup)) continue;
                Set(group, line.Substring(0, eq).Trim(), Unquote(line.Substring(eq + 1).Trim()));
            }
        }

        /// <summary>Writes the groups given (all when null) to an INI-style file, appending when asked.</summary>
        public static void SaveSettings(string file, IEnumerable<string> groups = null, bool append = false)
        {
            var sb = new StringBuilder();
            foreach (string group in groups ?? new List<string>(settings.Keys))
            {
                Dictionary<string, string> g;
                if (!settings.TryGetValue(group, out g)) continue;
                sb.Append('[').Append(group).Append("]\n");
                foreach (var kv in g)
                    sb.Append(kv.Key).Append('=').Append(Quote(kv.Value)).Append('\n');
            }
            if (append) File.AppendAllText(file, sb.ToString());
            else File.WriteAllText(file, sb.ToString());
        }

        static string Quote(string v)
        {
            return v.Length > 0 && (v.Trim() != v || v.StartsWith("\"")) ? "\"" + v + "\"" : v;
        }

        static string Unquote(string v)
        {
            return v.Length >= 2 && v.StartsWith("\"") && v.EndsWith("\"") ? v.Substring(1, v.Length - 2) : v;
        }

        public static string Format(double v)
        {
            return v.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
