// Starts a GX through gxhost in this process, as the host does, in a fresh project folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GXTests
{
    public sealed class Host : IDisposable
    {
        public readonly string Dir;
        public string Out { get; private set; }
        public string Err { get; private set; }

        public Host()
        {
            Dir = Path.Combine(Path.GetTempPath(), "gxtest_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(Dir);
        }

        public string PathOf(string name) { return Path.Combine(Dir, name); }

        public void Write(string name, string text) { File.WriteAllText(PathOf(name), text); }

        /// <summary>Runs gxhost with these options and the GX "geocsusace_gxnet.dll(Ixritra.GX.CS.{gx};Run)"; returns its exit code.</summary>
        public int Run(string gx, params string[] options)
        {
            var args = new List<string> { "--dir", Dir };
            args.AddRange(options);
            args.Add("geocsusace_gxnet.dll(Ixritra.GX.CS." + gx + ";Run)");
            TextWriter stdout = Console.Out, stderr = Console.Error;
            var o = new StringWriter();
            var e = new StringWriter();
            Console.SetOut(o);
            Console.SetError(e);
            try { return GXHost.Program.Main(args.ToArray()); }
            finally
            {
                Console.SetOut(stdout);
                Console.SetError(stderr);
                Out = o.ToString();
                Err = e.ToString();
            }
        }

        public static T Find<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true)[0]; }

        /// <summary>Runs one step on the top open form (a dialog, or a message box over it) at each
        /// tick of a timer; ticks come inside ShowDialog. Past the last step the form is closed.</summary>
        public static Timer Drive(params Action<Form>[] steps)
        {
            int next = 0;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible);
                if (f == null) return;
                // A step runs after the tick, so a message box it opens gets ticks of its own.
                Action<Form> step = next < steps.Length ? steps[next++] : x => x.Close();
                f.BeginInvoke((Action)(() => step(f)));
            };
            timer.Start();
            return timer;
        }

        public GdbData Gdb(string name) { return GdbData.Read(PathOf(name)); }

        /// <summary>The data of a channel on a line or group of a database file (empty when it has none).</summary>
        public GdbChanData Data(string gdb, string line, string chan)
        {
            GdbData db = Gdb(gdb);
            return db.Get(db.Find(line, GdbSymb.LINE).Handle, db.Find(chan, GdbSymb.CHAN).Handle, false) ?? new GdbChanData();
        }

        /// <summary>The numbers of a channel on a line or group of a database file.</summary>
        public List<double> Values(string gdb, string line, string chan) { return Data(gdb, line, chan).Num; }

        public string Setting(string group, string name)
        {
            return Session.Get(group, name);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
