// Stand-in for the host's 2-D array class (not the real host API): rows of a fixed number of columns.
using System;
using System.Collections.Generic;

namespace GeoEngine.Core.GXNet
{
    public partial class CVA : IDisposable
    {
        int type, width, length;
        List<double> values = new List<double>();
        double fidStart = 0, fidIncr = 1;

        /// <summary>An array of a database element type, with rows and columns.</summary>
        public static CVA CreateExt(int type, int rows, int columns)
        {
            var va = new CVA { type = type, width = Math.Max(1, columns) };
            va.SetLn(rows);
            return va;
        }

        public static CVA Create(int type, int rows, int columns) { return CreateExt(CVV.SimpleToExt(type), rows, columns); }

        public void Dispose() { }

        public int iLen() { return length; }
        public int iWidth() { return width; }
        public int iCol() { return width; }

        public void SetLn(int rows)
        {
            length = Math.Max(0, rows);
            while (values.Count < length * width) values.Add(CSYS.rDUMMY);
            if (values.Count > length * width) values.RemoveRange(length * width, values.Count - length * width);
        }

        public double rGetFidStart() { return fidStart; }
        public double rGetFidIncr() { return fidIncr; }

        internal void Set(int rows, int cols, List<double> data, double start, double incr)
        {
            width = Math.Max(1, cols);
            length = rows;
            values = new List<double>(data);
            SetLn(rows);
            fidStart = start; fidIncr = incr;
        }

        public double rGetReal(int row, int col)
        {
            return row >= 0 && row < length && col >= 0 && col < width ? values[row * width + col] : CSYS.rDUMMY;
        }

        public int iGetInt(int row, int col)
        {
            double v = rGetReal(row, col);
            return CVV.IsDummy(v) ? CSYS.iDUMMY : (int)Math.Round(v);
        }

        public void SetReal(int row, int col, double v)
        {
            if (row < 0 || col < 0 || col >= width) return;
            if (row >= length) SetLn(row + 1);
            values[row * width + col] = CVV.IsDummy(v) ? CSYS.rDUMMY : (type >= 0 && type != 4 && type != 5 ? Math.Round(v) : v);
        }

        public void SetInt(int row, int col, int v) { SetReal(row, col, v == CSYS.iDUMMY ? CSYS.rDUMMY : v); }
    }
}
