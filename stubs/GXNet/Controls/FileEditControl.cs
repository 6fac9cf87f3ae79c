// Stand-in for the host's file and folder edit controls (not the real host API): a text box with
// a browse button ("..."), which opens the WinForms file (or folder) dialog with the filters named.
// A file must exist unless FileMustExist says otherwise (or, when it is not set, the file is one to
// save); the path is the text as typed.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ixritra.GX.Controls.Helpers;

namespace Ixritra.GX.Controls
{
    public class FileEditControl : BaseEditControl
    {
        public FileEditControl()
        {
            Button.Text = "...";
            Button.Visible = true;
        }

        public FileFilters[] Filters { get; set; }
        FileMustExistEnum? mustExist;
        /// <summary>Unless set, a file to open must exist and a file to save need not.</summary>
        public FileMustExistEnum FileMustExist
        {
            get { return mustExist ?? (FileOpenSave == FileOpenSaveEnum.Save || FileOpenSave == FileOpenSaveEnum.OpenForSave ? FileMustExistEnum.No : FileMustExistEnum.MustExist); }
            set { mustExist = value; }
        }
        public FileMustBeWriteableEnum FileMustBeWriteable { get; set; }
        public FileOpenSaveEnum FileOpenSave { get; set; }
        /// <summary>The title of the browse dialog.</summary>
        public string BrowseQuery { get; set; }
        public DisplayOverwritePromptDuringValidationEnum DisplayOverwritePromptgDuringValidation { get; set; }
        public string DefaultValue { get; set; }

        /// <summary>Raised after the user chose a file with the browse button.</summary>
        public event EventHandler Browsed;
        public event EventHandler FileTextChanged;

        public string strFilePath() { return Text.Trim().Trim('"'); }
        public void GetFilePath(ref string path) { path = strFilePath(); }
        public void SetFilePath(string path) { Text = path; }
        public void GetText(ref string text) { text = Text; }

        /// <summary>Turns the checks of this control on or off.</summary>
        public void DoValidation(bool validate) { Validates = validate; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (FileTextChanged != null) FileTextChanged(this, e);
        }

        internal override string Value { set { Text = value ?? DefaultValue; } }

        internal override string Check(string text)
        {
            bool exists = File.Exists(strFilePath());
            if (!exists && (FileMustExist == FileMustExistEnum.MustExist || FileMustExist == FileMustExistEnum.Optional))
                return "The file \"" + strFilePath() + "\" does not exist.";
            return null;
        }

        internal override void OnButton()
        {
            using (FileDialog d = FileOpenSave == FileOpenSaveEnum.Save ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
            {
                d.Title = BrowseQuery ?? "";
                d.Filter = FilterText.Of(Filters);
                d.FileName = strFilePath();
                if (d.ShowDialog(this) != DialogResult.OK) return;
                Text = d.FileName;
                if (Browsed != null) Browsed(this, EventArgs.Empty);
            }
        }
    }

    public class FolderEditControl : BaseEditControl
    {
        public FolderEditControl()
        {
            Button.Text = "...";
            Button.Visible = true;
        }

        public string BrowseQuery { get; set; }
        public new string Value { get { return Text.Trim(); } set { Text = value; } }

        internal override void OnButton()
        {
            using (var d = new FolderBrowserDialog { Description = BrowseQuery ?? "", SelectedPath = Value })
                if (d.ShowDialog(this) == DialogResult.OK) Text = d.SelectedPath;
        }
    }
}

namespace Ixritra.GX.Controls.Helpers
{
    /// <summary>The kinds of files a file control's browse dialog offers.</summary>
    public enum FileFilters
    {
        All, sel, Ixritra,
        Database, DatabaseFiles, GDB, GeoTargetDB, IXRITRA_DATABASE, IXRITRA_DATABASES, Ixritra_Database, Ixritra_GDB,
        ixritraDatabaseFormat, IxritraVulcanDatabase,
        Grid, AnyGrids, AnyGrids36, AnyGds, Ixritra_Grid,
        Map, IxritraMap, ixritra_map, MapInfo_Files_TAB,
        TxtFile, TblFormatFiles, ItrFormatFiles, ZonaFormatFiles, IxritraConfig, ixritra_groups,
        /// <summary>A flag added to a filter.</summary>
        DEFINED = 0x1000
    }

    public enum GrowParentAnchorFamilyBehaviour { GrowAndAnchor }

    internal static class FilterText
    {
        /// <summary>The WinForms filter string of the filters (all files last).</summary>
        public static string Of(FileFilters[] filters)
        {
            var parts = (filters ?? new FileFilters[0]).Select(One).Where(s => s != null).Distinct().ToList();
            parts.Add("All files (*.*)|*.*");
            return string.Join("|", parts);
        }

        static string One(FileFilters f)
        {
            f &= ~FileFilters.DEFINED;
            string name = f.ToString().ToLowerInvariant();
            if (name.Contains("database") || name.Contains("gdb")) return "Databases (*.gdb)|*.gdb";
            if (name.Contains("grid") || name.Contains("gds")) return "Grids (*.grd)|*.grd";
            if (name.Contains("mapinfo")) return "MapInfo tables (*.tab)|*.tab";
            if (name.Contains("map")) return "Maps (*.map)|*.map";
            switch (f)
            {
                case FileFilters.TxtFile: return "Text files (*.txt)|*.txt";
                case FileFilters.TblFormatFiles: return "Colour tables (*.tbl)|*.tbl";
                case FileFilters.ItrFormatFiles: return "Colour tables (*.itr)|*.itr";
                case FileFilters.ZonaFormatFiles: return "Colour zones (*.zon)|*.zon";
                case FileFilters.IxritraConfig: return "Settings files (*.ini)|*.ini";
                case FileFilters.ixritra_groups: return "Group files (*.gpf)|*.gpf";
                default: return null;
            }
        }
    }
}
