// Stand-in for the host's text file classes (not the real host API): CWA writes a text file,
// CRA reads one line by line.
using System;
using StandIn;
using System.IO;
using System.Text;

namespace GeoEngine.Core.GXNet
{
    public partial class CWA : IDisposable
    {
        StreamWriter writer;

        /// <summary>Opens a text file for writing: mode 0 new, 1 append.</summary>
        public static CWA Create(string file, int append)
        {
            return new CWA { writer = new StreamWriter(file, append != 0, new UTF8Encoding(false)) };
        }

        public void Puts(string text) { writer.Write(text); }
        public void NewLine() { writer.Write(Environment.NewLine); }

        public void Dispose()
        {
            if (writer != null) writer.Dispose();
            writer = null;
        }
    }

    public partial class CRA : IDisposable
    {
        string[] lines;
        int next;

        public static CRA Create(string file)
        {
            if (!File.Exists(file)) Session.Error("File \"" + file + "\" does not exist.");
            return new CRA { lines = File.ReadAllLines(file) };
        }

        public int iLen() { return lines.Length; }

        /// <summary>Moves to a line; 1 when it is past the end.</summary>
        public int iSeek(int line)
        {
            next = line;
            return line >= 0 && line < lines.Length ? 0 : 1;
        }

        /// <summary>Reads the next line: 0 done, 1 at the end of the file.</summary>
        public int IiGets(ref string line)
        {
            if (next < 0 || next >= lines.Length) { line = ""; return 1; }
            line = lines[next++];
            return 0;
        }

        public void Dispose() { }
    }
}
