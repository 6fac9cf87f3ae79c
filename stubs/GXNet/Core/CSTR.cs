// Stand-in for the host's string routines (not the real host API). Dates are decimal years,
// times decimal hours; a dummy formats as "*".
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace GeoEngine.Core.GXNet
{
    public static partial class CSTR
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>iTokens leaves the tokens of a string separated by this character.</summary>
        const char TokenSep = '\0';

        public static void IStrcpy(ref string dest, string src) { dest = src ?? ""; }
        public static void IStrcat(ref string dest, string src) { dest = (dest ?? "") + (src ?? ""); }
        public static int iStrlen(string s) { return (s ?? "").Length; }
        public static int iChar(string s) { return string.IsNullOrEmpty(s) ? 0 : s[0]; }

        /// <summary>Compares two strings: 0 when equal. Case 0 ignores case, 1 does not.</summary>
        public static int iStrcmp(string a, string b, int caseSensitive)
        {
            return Math.Sign(string.Compare(a ?? "", b ?? "", caseSensitive == 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
        }

        public static int iStrncmp(string a, string b, int n, int caseSensitive)
        {
            a = a ?? ""; b = b ?? "";
            return iStrcmp(a.Substring(0, Math.Min(n, a.Length)), b.Substring(0, Math.Min(n, b.Length)), caseSensitive);
        }

        /// <summary>1 when the text matches the mask ('*' and '?'), ignoring case.</summary>
        public static int iStriMask(string mask, string text)
        {
            string re = "^" + Regex.Escape(mask ?? "").Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return Regex.IsMatch(text ?? "", re, RegexOptions.IgnoreCase | RegexOptions.Singleline) ? 1 : 0;
        }

        public static void ISubstr(ref string dest, string src, int start, int length)
        {
            src = src ?? "";
            start = Math.Max(0, Math.Min(start, src.Length));
            dest = src.Substring(start, Math.Max(0, Math.Min(length, src.Length - start)));
        }

        /// <summary>Trims blanks: 1 leading, 2 trailing, 3 both.</summary>
        public static void TrimSpace(ref string s, int which)
        {
            s = s ?? "";
            if ((which & 1) != 0) s = s.TrimStart();
            if ((which & 2) != 0) s = s.TrimEnd();
        }

        /// <summary>Removes leading and trailing blanks; returns the length left.</summary>
        public static int iStrMin(ref string s)
        {
            s = (s ?? "").Trim();
            return s.Length == 0 ? 1 : 0;
        }

        /// <summary>Replaces every character of a set with a replacement.</summary>
        public static void ReplaceMultiChar(ref string s, string chars, string replacement)
        {
            s = s ?? "";
            foreach (char c in chars ?? "") s = s.Replace(c.ToString(), replacement ?? "");
        }

        /// <summary>Splits a string into tokens at any of the delimiter characters; returns the count.
        /// The string keeps the tokens for IGetToken.</summary>
        public static int iTokens(ref string s, string delimiters)
        {
            string[] t = (s ?? "").Split((delimiters ?? " ").ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            s = string.Join(TokenSep.ToString(), t);
            return t.Length;
        }

        public static void IGetToken(ref string token, string s, int index)
        {
            string[] t = (s ?? "").Split(TokenSep);
            token = index >= 0 && index < t.Length ? t[index] : "";
        }

        /// <summary>A file name with another extension (mode 1 replaces an existing one, 0 adds only when there is none).</summary>
        public static void IFileExt(string file, string ext, ref string result, int mode)
        {
            bool has = Path.HasExtension(file);
            result = has && mode == 0 ? file : Path.ChangeExtension(file, ext);
        }

        /// <summary>A part of a file name: 0 the name without folder and extension, 1 the extension,
        /// 2 the folder, 3 the drive, 4 the name with extension, 6 the whole name without a
        /// qualifier in brackets ("a.grd(GRD)" gives "a.grd").</summary>
        public static void IFileNamePart(string file, ref string part, int which)
        {
            file = file ?? "";
            switch (which)
            {
                case 1: part = Path.GetExtension(file).TrimStart('.'); break;
                case 2: part = Path.GetDirectoryName(file) ?? ""; break;
                case 3: part = Path.GetPathRoot(file) ?? ""; break;
                case 4: part = Path.GetFileName(file); break;
                case 6: part = file.IndexOf('(') > 0 ? file.Substring(0, file.IndexOf('(')).Trim() : file; break;
                default: part = Path.GetFileNameWithoutExtension(file); break;
            }
        }

        /// <summary>A map group name "CLASS_NAME_NAME2" from its parts, usable as a group name.</summary>
        public static void IGenGroupName(string cls, string name, string name2, ref string group)
        {
            string g = string.Join("_", new[] { cls, name, name2 }.Where(p => !string.IsNullOrEmpty(p)));
            group = Regex.Replace(g, @"[^\w.\-]", "_");
        }

        // ---- numbers ----

        public static int iScanI(string s)
        {
            double d = rScanR(s);
            return CVV.IsDummy(d) || d > int.MaxValue || d < int.MinValue ? CSYS.iDUMMY : (int)Math.Round(d);
        }

        public static double rScanR(string s)
        {
            s = (s ?? "").Trim();
            if (s == "" || s == "*") return CSYS.rDUMMY;
            return CVV.ParseReal(s);
        }

        public static void IFormatI(int v, ref string s, int width)
        {
            s = v == CSYS.iDUMMY ? "*" : v.ToString(Inv);
        }

        /// <summary>A number with a number of significant digits.</summary>
        public static void IFormatR(double v, ref string s, int width, int significant)
        {
            if (CVV.IsDummy(v)) { s = "*"; return; }
            s = v.ToString("G" + Math.Max(1, significant).ToString(Inv), Inv);
        }

        /// <summary>A number with a number of decimals.</summary>
        public static void IFormatR2(double v, ref string s, int width, int decimals)
        {
            s = CVV.IsDummy(v) ? "*" : v.ToString("F" + Math.Max(0, decimals).ToString(Inv), Inv);
        }

        /// <summary>A number of a format type with a width and decimals.</summary>
        public static void IFormatReal(double v, ref string s, int type, int width, int decimals)
        {
            IFormatR2(v, ref s, width, decimals);
        }

        // ---- dates and times ----

        internal static double DecimalYear(DateTime d)
        {
            var start = new DateTime(d.Year, 1, 1);
            return d.Year + (d - start).TotalDays / (start.AddYears(1) - start).TotalDays;
        }

        internal static DateTime FromDecimalYear(double y)
        {
            int year = (int)Math.Floor(y);
            var start = new DateTime(year, 1, 1);
            return start.AddDays((y - year) * (start.AddYears(1) - start).TotalDays);
        }

        static readonly string[] DateFormats = { "yyyy/MM/dd", "yyyy/MM/dd", "dd/MM/yyyy", "MM/dd/yyyy" };

        /// <summary>A date (decimal year) as text: format 1 YYYY/MM/DD, 2 DD/MM/YYYY, 3 MM/DD/YYYY.</summary>
        public static void IFormatDate(double date, ref string s, int width, int format)
        {
            if (CVV.IsDummy(date)) { s = "*"; return; }
            s = FromDecimalYear(date).ToString(DateFormats[Math.Max(0, Math.Min(format, 3))], Inv);
        }

        /// <summary>A date as text, read as IFormatDate writes it, to a decimal year.</summary>
        public static double rScanDate(string s, int format)
        {
            DateTime d;
            string f = DateFormats[Math.Max(0, Math.Min(format, 3))];
            if (DateTime.TryParseExact((s ?? "").Trim().Replace('-', '/'), new[] { f, f.Replace("yyyy", "yy") }, Inv, DateTimeStyles.None, out d))
                return DecimalYear(d);
            return CSYS.rDUMMY;
        }

        /// <summary>A time (decimal hours) as hh:mm:ss with decimals of seconds.</summary>
        public static void IFormatTime(double hours, ref string s, int width, int decimals, int format)
        {
            if (CVV.IsDummy(hours)) { s = "*"; return; }
            double secs = hours * 3600.0;
            int h = (int)Math.Floor(secs / 3600.0);
            int m = (int)Math.Floor((secs - h * 3600.0) / 60.0);
            double sec = secs - h * 3600.0 - m * 60.0;
            string fs = decimals > 0 ? sec.ToString("00." + new string('0', decimals), Inv) : ((int)Math.Floor(sec)).ToString("00", Inv);
            s = h.ToString("00", Inv) + ":" + m.ToString("00", Inv) + ":" + fs;
        }

        /// <summary>A time hh:mm:ss (or a number of hours) to decimal hours.</summary>
        public static double rScanTime(string s, int format)
        {
            string[] p = (s ?? "").Trim().Split(':');
            double total = 0;
            for (int i = 0; i < p.Length && i < 3; i++)
            {
                double v = CVV.ParseReal(p[i]);
                if (CVV.IsDummy(v)) return CSYS.rDUMMY;
                total += v / Math.Pow(60, i);
            }
            return total;
        }
    }
}
