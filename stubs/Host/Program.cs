// gxhost: the host program's part that starts one GX (a stand-in for the real host, which is not
// here). It sets up the session (project folder, settings kept in gxhost.ini, the database
// editor, the current map, the user's answers and picks), starts the GX by its host name and
// keeps the settings and the databases afterwards.
//
//   gxhost [--batch] [--dir DIR] [--db FILE [--line NAME] [--mark START,END]] [--map FILE]
//          [--set GROUP.NAME=VALUE]... [--answer yes|no]... [--pick X,Y]... GXNAME
//
// Exit code: 0 done, 1 aborted or failed (the text on standard error), 2 cancelled.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;
using StandIn;

namespace GXHost
{
    public static class Program
    {
        const string Usage = "usage: gxhost [--batch] [--dir DIR] [--db FILE] [--line NAME] [--mark START,END] [--map FILE] " +
                             "[--set GROUP.NAME=VALUE]... [--answer yes|no]... [--pick X,Y]... \"x.dll(Namespace.Class;Method)\"";

        [STAThread]
        public static int Main(string[] args)
        {
            string dir = Directory.GetCurrentDirectory(), db = null, line = null, mark = null, map = null, gx = null;
            bool batch = false;
            var sets = new List<string>();
            var answers = new List<bool>();
            var picks = new List<double[]>();
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string a = args[i];
                    switch (a)
                    {
                        case "--batch": batch = true; break;
                        case "--dir": dir = Value(args, ref i); break;
                        case "--db": db = Value(args, ref i); break;
                        case "--line": line = Value(args, ref i); break;
                        case "--mark": mark = Value(args, ref i); break;
                        case "--map": map = Value(args, ref i); break;
                        case "--set": sets.Add(Value(args, ref i)); break;
                        case "--answer":
                            string ans = Value(args, ref i).ToLowerInvariant();
                            if (ans != "yes" && ans != "no") throw new ArgumentException("--answer takes yes or no");
                            answers.Add(ans == "yes");
                            break;
                        case "--pick": picks.Add(Pair(Value(args, ref i))); break;
                        default:
                            if (a.StartsWith("--") || gx != null) throw new ArgumentException("unknown argument " + a);
                            gx = a;
                            break;
                    }
                }
                if (gx == null) throw new ArgumentException("no GX named");
                if ((line != null || mark != null) && db == null) throw new ArgumentException("--line and --mark need --db");
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Usage);
                return 1;
            }

            Session.Out = Console.Out;
            Session.Start(dir, !batch);
            foreach (bool yes in answers) Session.AddAnswer(yes);
            foreach (double[] p in picks) Session.AddPick(p[0], p[1]);
            foreach (string s in sets)
            {
                int eq = s.IndexOf('='), dot = eq < 0 ? -1 : s.LastIndexOf('.', eq);
                if (dot <= 0) { Console.Error.WriteLine("--set takes GROUP.NAME=VALUE: " + s); return 1; }
                Session.Set(s.Substring(0, dot), s.Substring(dot + 1, eq - dot - 1), s.Substring(eq + 1));
            }

            int code;
            try
            {
                if (db != null)
                {
                    CEDB edb = CEDB.Load(db);
                    if (line != null) edb.SetCurLine(line);
                    if (mark != null) { double[] m = Pair(mark); edb.SetMark(m[0], m[1]); }
                }
                if (map != null) Session.OpenMap(map);
                code = GXRunner.Run(gx);
            }
            catch (GXEndException e)
            {
                GXRunner.LastFailure = e.Message;
                code = (int)GXEnd.Failed;
            }
            catch (Exception e) when (e is FormatException || e is GXError)
            {
                GXRunner.LastFailure = e.Message;
                code = (int)GXEnd.Failed;
            }

            Session.SaveSettings(Session.IniPath);
            Databases.Flush();
            Maps.Flush();
            Session.Out.Flush();
            if (code == (int)GXEnd.Failed)
            {
                Console.Error.WriteLine(GXRunner.LastFailure);
                return 1;
            }
            return code == (int)GXEnd.Cancelled ? 2 : 0;
        }

        static string Value(string[] args, ref int i)
        {
            if (i + 1 >= args.Length) throw new ArgumentException(args[i] + " needs a value");
            return args[++i];
        }

        static double[] Pair(string s)
        {
            string[] p = s.Split(',');
            double x, y;
            if (p.Length != 2 || !double.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !double.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                throw new ArgumentException("expected two numbers X,Y: " + s);
            return new[] { x, y };
        }
    }
}
