// Stand-ins for the host's expressions (not the real host API): CEXP on database channels (run
// by CDU.Math line by line) and CIEXP on grids. An expression is one or more statements
// "name=expression;" with numbers, names (channels or grids), DUMMY, ( ), + - * /, unary - and !,
// comparisons == != < > <= >=, && ||, c ? a : b, and the functions sqrt and abs. Arithmetic with
// a dummy gives a dummy; comparisons compare the values as they are (x != DUMMY works).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GeoEngine.Core.GXNet;
using StandIn;

namespace StandIn
{
    /// <summary>A parsed expression: statements of a target name and a function of the values by name.</summary>
    internal class Expr
    {
        internal readonly List<KeyValuePair<string, Func<Func<string, double>, double>>> Statements = new List<KeyValuePair<string, Func<Func<string, double>, double>>>();
        internal readonly List<string> Names = new List<string>();
        readonly List<string> tok = new List<string>();
        int p;
        const double D = CSYS.rDUMMY;

        internal Expr(string text)
        {
            foreach (string st in (text ?? "").Split(';'))
            {
                if (st.Trim().Length == 0) continue;
                Tokenize(st);
                p = 0;
                if (tok.Count < 3 || !IsName(tok[0]) || tok[1] != "=") Fail(st);
                string target = tok[0];
                p = 2;
                var f = Cond();
                if (p != tok.Count) Fail(st);
                Statements.Add(new KeyValuePair<string, Func<Func<string, double>, double>>(target, f));
            }
            if (Statements.Count == 0) Fail(text);
        }

        static void Fail(string s) { Session.Error("Expression \"" + s + "\" cannot be read."); }

        static bool IsName(string t) { return char.IsLetter(t[0]) || t[0] == '_'; }

        static bool Dum(double v) { return CVV.IsDummy(v); }

        void Tokenize(string s)
        {
            tok.Clear();
            for (int i = 0; i < s.Length;)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                int j = i;
                if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                {
                    while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.' || ((s[j] == 'e' || s[j] == 'E') && j + 1 < s.Length)
                        || ((s[j] == '-' || s[j] == '+') && (s[j - 1] == 'e' || s[j - 1] == 'E')))) j++;
                }
                else if (char.IsLetter(c) || c == '_')
                    while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '.')) j++;
                else if (i + 1 < s.Length && new[] { "==", "!=", "<=", ">=", "&&", "||" }.Contains(s.Substring(i, 2))) j = i + 2;
                else j = i + 1;
                tok.Add(s.Substring(i, j - i));
                i = j;
            }
        }

        string Peek { get { return p < tok.Count ? tok[p] : ""; } }

        bool Eat(string t) { if (Peek != t) return false; p++; return true; }

        Func<Func<string, double>, double> Cond()
        {
            var c = Binary(0);
            if (!Eat("?")) return c;
            var a = Cond();
            if (!Eat(":")) Fail(string.Join("", tok));
            var b = Cond();
            return v => { double x = c(v); return !Dum(x) && x != 0 ? a(v) : b(v); };
        }

        static readonly string[][] levels = { new[] { "||" }, new[] { "&&" }, new[] { "==", "!=" }, new[] { "<", ">", "<=", ">=" }, new[] { "+", "-" }, new[] { "*", "/" } };

        Func<Func<string, double>, double> Binary(int level)
        {
            if (level == levels.Length) return Unary();
            var left = Binary(level + 1);
            while (levels[level].Contains(Peek))
            {
                string op = tok[p++];
                var l = left;
                var r = Binary(level + 1);
                left = v => Op(op, l(v), r(v));
            }
            return left;
        }

        static double Op(string op, double a, double b)
        {
            switch (op)
            {
                case "||": return (a != 0 && !Dum(a)) || (b != 0 && !Dum(b)) ? 1 : 0;
                case "&&": return a != 0 && !Dum(a) && b != 0 && !Dum(b) ? 1 : 0;
                case "==": return a == b ? 1 : 0;
                case "!=": return a != b ? 1 : 0;
                case "<": return a < b ? 1 : 0;
                case ">": return a > b ? 1 : 0;
                case "<=": return a <= b ? 1 : 0;
                case ">=": return a >= b ? 1 : 0;
            }
            if (Dum(a) || Dum(b)) return D;
            switch (op)
            {
                case "+": return a + b;
                case "-": return a - b;
                case "*": return a * b;
                default: return b == 0 ? D : a / b;
            }
        }

        Func<Func<string, double>, double> Unary()
        {
            if (Eat("-")) { var u = Unary(); return v => { double x = u(v); return Dum(x) ? D : -x; }; }
            if (Eat("+")) return Unary();
            if (Eat("!")) { var u = Unary(); return v => { double x = u(v); return Dum(x) ? D : x == 0 ? 1 : 0; }; }
            if (Eat("("))
            {
                var e = Cond();
                if (!Eat(")")) Fail(string.Join("", tok));
                return e;
            }
            string t = Peek;
            if (t == "") Fail(string.Join("", tok));
            p++;
            double num;
            if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out num)) return v => num;
            if (!IsName(t)) Fail(string.Join("", tok));
            if (string.Equals(t, "DUMMY", StringComparison.OrdinalIgnoreCase)) return v => D;
            if (Eat("("))
            {
                var arg = Cond();
                if (!Eat(")")) Fail(string.Join("", tok));
                string fn = t.ToLowerInvariant();
                if (fn == "sqrt") return v => { double x = arg(v); return Dum(x) || x < 0 ? D : Math.Sqrt(x); };
                if (fn == "abs") return v => { double x = arg(v); return Dum(x) ? D : Math.Abs(x); };
                Session.Error("Unknown function \"" + t + "\" in an expression.");
            }
            if (!Names.Contains(t, StringComparer.OrdinalIgnoreCase)) Names.Add(t);
            return v => v(t);
        }
    }
}

namespace Ixritra.Desktop.GXNet
{
    /// <summary>Expression types of CEXP.Create (values are doubles here).</summary>
    public enum EExpUseVV { Double = 2048 }

    /// <summary>An expression on the channels of a database, run on a line by CDU.Math (through Run).</summary>
    public partial class CEXP : IDisposable
    {
        internal Expr Expr;

        public static CEXP Create(CDB db, string expression, int size) { return new CEXP { Expr = new Expr(expression) }; }

        public void Dispose() { }

        /// <summary>Runs the statements on a line: the names are channels (a target that is not a
        /// channel is made a double channel); rows past a channel's end read as dummy.</summary>
        internal void Run(CDB db, int line)
        {
            var data = new Dictionary<string, CVV>(StringComparer.OrdinalIgnoreCase);
            CVV first = null;
            foreach (string name in Expr.Names)
            {
                if (data.ContainsKey(name)) continue;
                int ch = db.FindChan(name);
                if (ch == CDB.NULLSYMB)
                {
                    if (Expr.Statements.Any(s => string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase))) continue;
                    Session.Error("Channel \"" + name + "\" in an expression does not exist.");
                }
                var vv = CVV.Create(1, 0);
                db.GetChanVV(line, ch, vv);
                data[name] = vv;
                if (first == null) first = vv;
            }
            int n = data.Count == 0 ? 0 : data.Values.Max(v => v.iLength());
            foreach (var st in Expr.Statements)
            {
                var outVV = CVV.Create(1, n);
                for (int i = 0; i < n; i++)
                    outVV.SetReal(i, st.Value(name => { CVV v; return data.TryGetValue(name, out v) ? v.rGetReal(i) : CSYS.rDUMMY; }));
                if (first != null) outVV.ReFidVV(first);
                data[st.Key] = outVV;
                int ch = db.FindChan(st.Key);
                if (ch == CDB.NULLSYMB) ch = db.CreateSymb(st.Key, 2, 0, 5);
                db.PutChanVV(line, ch, outVV);
            }
        }
    }
}

namespace GeoEngine.Core.GXNet
{
    /// <summary>An expression on grids: each name is a grid added with AddGrid.</summary>
    public partial class CIEXP : IDisposable
    {
        readonly Dictionary<string, CIMG> grids = new Dictionary<string, CIMG>(StringComparer.OrdinalIgnoreCase);

        public static CIEXP Create() { return new CIEXP(); }

        public void AddGrid(CIMG img, string name) { grids[name] = img; }

        /// <summary>Runs the statements cell by cell of the target grid; a grid of another geometry is
        /// sampled at the target's cell centres.</summary>
        public void DoFormula(string formula, int size)
        {
            var e = new Expr(formula);
            foreach (var st in e.Statements)
            {
                CIMG target;
                if (!grids.TryGetValue(st.Key, out target)) Session.Error("Grid \"" + st.Key + "\" was not added to the expression.");
                var z = new double[target.Nx * target.Ny];
                for (int j = 0; j < target.Ny; j++)
                    for (int i = 0; i < target.Nx; i++)
                    {
                        double x, y;
                        target.ToXY(i, j, out x, out y);
                        z[j * target.Nx + i] = st.Value(name =>
                        {
                            CIMG g;
                            if (!grids.TryGetValue(name, out g)) Session.Error("Grid \"" + name + "\" was not added to the expression.");
                            return g.Nx == target.Nx && g.Ny == target.Ny && g.X0 == target.X0 && g.Y0 == target.Y0 && g.Dx == target.Dx && g.Dy == target.Dy ? g.At(i, j) : g.rGetZ(x, y);
                        });
                    }
                target.Z = z;
            }
        }

        public void Dispose() { }
    }
}
