// Stand-in for the host's list class (not the real host API): a list of name/value pairs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GeoEngine.Core.GXNet
{
    public partial class CLST : IDisposable
    {
        public enum eCompare { CASE_TOLERANT = 0, CASE_SENSITIVE = 1, ANY_ALPHA = 2, NUMERIC = 3 }

        internal readonly List<KeyValuePair<string, string>> Items = new List<KeyValuePair<string, string>>();

        public static CLST Create(int width) { return new CLST(); }
        public static CLST Create() { return new CLST(); }
        public void Dispose() { }

        public int iSize() { return Items.Count; }
        public void Clear() { Items.Clear(); }

        public void AddItem(string name, string value) { Items.Add(new KeyValuePair<string, string>(name ?? "", value ?? "")); }

        /// <summary>Adds the item, or sets the value of the item of that name.</summary>
        public void AddUniqueItem(string name, string value)
        {
            int i = iFindItem(0, name);
            if (i < 0) AddItem(name, value); else Items[i] = new KeyValuePair<string, string>(Items[i].Key, value ?? "");
        }

        public void InsertItem(int index, string name, string value)
        {
            Items.Insert(Math.Max(0, Math.Min(index, Items.Count)), new KeyValuePair<string, string>(name ?? "", value ?? ""));
        }

        public void DelItem(int index) { if (index >= 0 && index < Items.Count) Items.RemoveAt(index); }

        /// <summary>Column 0 is the name, 1 the value.</summary>
        public void GtItem(int col, int index, ref string item)
        {
            item = index >= 0 && index < Items.Count ? (col == 0 ? Items[index].Key : Items[index].Value) : "";
        }

        public int iGetInt(int col, int index)
        {
            string s = "";
            GtItem(col, index, ref s);
            double d = CVV.ParseReal(s);
            return CVV.IsDummy(d) ? CSYS.iDUMMY : (int)Math.Round(d);
        }

        public double rGetReal(int col, int index)
        {
            string s = "";
            GtItem(col, index, ref s);
            return CVV.ParseReal(s);
        }

        /// <summary>The name of an item and its value as a symbol handle.</summary>
        public void GtSymbItem(int index, ref string name, ref int symb)
        {
            GtItem(0, index, ref name);
            symb = iGetInt(1, index);
        }

        /// <summary>The index of the first item whose name (col 0) or value (col 1) is the text, without case; -1 if none.</summary>
        public int iFindItem(int col, string text)
        {
            for (int i = 0; i < Items.Count; i++)
                if (string.Equals(col == 0 ? Items[i].Key : Items[i].Value, text, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        /// <summary>Sorts by name (0) or value (1); order 0 ascending, 1 descending. Numbers sort as numbers.</summary>
        public void Sort(int col, int order)
        {
            Func<KeyValuePair<string, string>, string> key = kv => col == 0 ? kv.Key : kv.Value;
            var sorted = Items.OrderBy(key, Comparer<string>.Create(Compare)).ToList();
            if (order == 1) sorted.Reverse();
            Items.Clear();
            Items.AddRange(sorted);
        }

        public void Sort(int col) { Sort(col, 0); }

        static int Compare(string a, string b)
        {
            double x, y;
            if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out x) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return x.CompareTo(y);
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        public void Copy(CLST src) { Items.Clear(); Items.AddRange(src.Items); }

        public void Append(CLST src) { Items.AddRange(src.Items); }
    }
}
