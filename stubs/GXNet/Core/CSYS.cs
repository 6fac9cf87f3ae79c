// Stand-in for the host's system class (not the real host API): settings by group and name,
// messages and questions, the ending of a GX, paths, timers, the error list and starting GXs.
using System;
using System.Globalization;
using System.IO;
using StandIn;

namespace GeoEngine.Core.GXNet
{
    /// <summary>Marks the method the host calls to run a GX.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CGXAttribute : Attribute
    {
        public CGXAttribute() { }
        public CGXAttribute(string description) { Description = description; }
        public string Description { get; private set; }
    }

    public static partial class CSYS
    {
        public const int iDUMMY = -2147483647;
        public const double rDUMMY = -1e32;

        public static class Int
        {
            public const int iYES = 1;
            public const int iNO = 0;
        }

        public enum eBool { NO = 0, YES = 1 }

        public enum eParm { FIRST_PARM = 0, CONTINUE_PARM = 1 }

        static DateTime timerStart = DateTime.Now;

        // ---- the ending of a GX ----

        /// <summary>Ends the GX with an error message.</summary>
        public static void Abort(string message)
        {
            Session.Ending = GXEnd.Failed;
            throw new GXEndException(GXEnd.Failed, message);
        }

        /// <summary>Ends the GX after an error it has already shown.</summary>
        public static void Terminate(string gx)
        {
            Abort(gx + " terminated.");
        }

        /// <summary>Ends the GX as cancelled by the user.</summary>
        public static void Cancel()
        {
            Session.Ending = GXEnd.Cancelled;
            throw new GXEndException(GXEnd.Cancelled, "");
        }

        /// <summary>Ends the GX normally.</summary>
        public static void Exit()
        {
            if (Session.Ending == null) Session.Ending = GXEnd.Done;
            throw new GXEndException(GXEnd.Done, "");
        }

        // ---- settings ----

        public static void GtString(string group, string name, ref string value)
        {
            value = Session.Get(group, name) ?? "";
        }

        public static int iGetInt(string group, string name)
        {
            string v = Session.Get(group, name);
            double d;
            if (v == null || !double.TryParse(v.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                || d == rDUMMY || d > int.MaxValue || d < int.MinValue)
                return iDUMMY;
            return (int)Math.Round(d);
        }

        public static double rGetReal(string group, string name)
        {
            string v = Session.Get(group, name);
            double d;
            if (v == null || !double.TryParse(v.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return rDUMMY;
            return d;
        }

        public static void SetString(string group, string name, string value) { Session.Set(group, name, value); }

        public static void SetInt(string group, string name, int value)
        {
            Session.Set(group, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetReal(string group, string name, double value)
        {
            Session.Set(group, name, Session.Format(value));
        }

        public static int iExistString(string group, string name) { return Session.Get(group, name) != null ? 1 : 0; }

        public static int iExistInt(string group, string name) { return iGetInt(group, name) != iDUMMY ? 1 : 0; }

        public static int iExistReal(string group, string name) { return rGetReal(group, name) != rDUMMY ? 1 : 0; }

        public static void ClearGroupParm(string group) { Session.ClearGroup(group); }

        /// <summary>Writes the settings of a group to a file: a new file with FIRST_PARM, appended with CONTINUE_PARM.</summary>
        public static void SaveParm(string file, int mode, string group)
        {
            Session.SaveSettings(Path.GetFullPath(file), new[] { group }, mode == (int)eParm.CONTINUE_PARM);
        }

        /// <summary>Reads the settings of a group back from a file written by SaveParm.</summary>
        public static void LoadParm(string file, string group)
        {
            Session.LoadSettings(Path.GetFullPath(file), group);
        }

        /// <summary>A global setting of the host, "GROUP.NAME": 0 when set, 1 when not.</summary>
        public static int IiGlobal(string name, ref string value)
        {
            int dot = name.LastIndexOf('.');
            string v = dot < 0 ? null : Session.Get(name.Substring(0, dot), name.Substring(dot + 1));
            if (v == null) return 1;
            value = v;
            return 0;
        }

        // ---- interaction ----

        public static int iInteractive() { return Session.Interactive ? 1 : 0; }

        public static void SetInteractive(int interactive) { Session.Interactive = interactive != 0; }

        /// <summary>1 when the GX runs from a script: never here.</summary>
        public static int iScript() { return 0; }

        /// <summary>1 when a script is being recorded: never here.</summary>
        public static int iScriptRecord() { return 0; }

        public static void DisplayMessage(string title, string message)
        {
            Session.Print("MESSAGE", title + ": " + message);
        }

        /// <summary>Asks a yes/no question: 1 for yes, 0 for no.</summary>
        public static int iDisplayQuestion(string title, string question)
        {
            bool yes = Session.NextAnswer();
            Session.Print("QUESTION", title + ": " + question + " -> " + (yes ? "yes" : "no"));
            return yes ? 1 : 0;
        }

        /// <summary>Asks a yes/no/cancel question: 1 for yes, 0 for no.</summary>
        public static int iDisplayQuestionWithCancel(string title, string question)
        {
            return iDisplayQuestion(title, question);
        }

        public static void DisplayHelp(string group, string topic)
        {
            Session.Print("HELP", group + " " + topic);
        }

        public static void DoCommand(string command)
        {
            Session.Print("COMMAND", command);
        }

        /// <summary>Starts an outside program: the stand-in prints what it would start.</summary>
        public static int iRun(string program, string arguments, int flags)
        {
            Session.Print("RUN", program + " " + arguments);
            return 0;
        }

        public static void ProgName(string name, int reset) { }
        public static void ProgUpdate(int percent) { }
        public static void ProgUpdateL(int value, int total) { }
        public static void Progress(int on) { }

        /// <summary>1 when the user pressed stop on the progress bar: never here.</summary>
        public static int iCheckStop() { return 0; }

        // ---- starting GXs ----

        /// <summary>Starts a GX by name: 0 done, -1 cancelled, 1 failed.</summary>
        public static int iRunGX(string name)
        {
            return GXRunner.Run(name);
        }

        // ---- the error list ----

        public static void Error(string file, string module, int number)
        {
            Session.Errors.Add(module + " error " + number.ToString(CultureInfo.InvariantCulture) + ": %1 %2");
        }

        public static void ErrorTag(string tag, string value)
        {
            int last = Session.Errors.Count - 1;
            if (last >= 0) Session.Errors[last] = Session.Errors[last].Replace(tag, value);
        }

        public static int iNumErrorsAP() { return Session.Errors.Count; }

        public static void IGetErrorMessageAP(int index, ref string message)
        {
            message = index >= 0 && index < Session.Errors.Count ? Session.Errors[index] : "";
        }

        public static int iClearErrAP()
        {
            Session.Errors.Clear();
            return 0;
        }

        // ---- files and paths ----

        /// <summary>A path of the host: the project folder, with a trailing separator.</summary>
        public static void IGetPath(int which, ref string path)
        {
            path = Session.ProjectDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>A folder of the host (the temporary folder is the project folder here).</summary>
        public static void IGetDirectory(int which, ref string path)
        {
            IGetPath(which, ref path);
        }

        public static void IAbsoluteFileName(string name, ref string absolute)
        {
            absolute = Path.GetFullPath(Path.Combine(Session.ProjectDir, name));
        }

        /// <summary>Finds a file in the project folder or beside the host: 0 found (the full path is returned), 1 not.</summary>
        public static int iFindPathEx(string name, int mode, int dirs, ref string path)
        {
            foreach (string dir in new[] { Session.ProjectDir, AppDomain.CurrentDomain.BaseDirectory })
            {
                string p = Path.Combine(dir, name);
                if (File.Exists(p)) { path = Path.GetFullPath(p); return 0; }
            }
            return 1;
        }

        public static int iFileExist(string name) { return File.Exists(name) ? 1 : 0; }

        public static int iCopyFile(string from, string to)
        {
            try { File.Copy(from, to, true); return 0; }
            catch (Exception) { return 1; }
        }

        public static int iDeleteFile(string name)
        {
            try { if (File.Exists(name)) File.Delete(name); return 0; }
            catch (Exception) { return 1; }
        }

        // ---- time ----

        /// <summary>Timer: flag 1 starts it. Gives the start time (seconds of the day) and the seconds since.</summary>
        public static int iGetTimer(int start, ref double startTime, ref double elapsed)
        {
            if (start != 0) timerStart = DateTime.Now;
            startTime = timerStart.TimeOfDay.TotalSeconds;
            elapsed = (DateTime.Now - timerStart).TotalSeconds;
            return 0;
        }

        /// <summary>Today as a decimal year.</summary>
        public static double rDate() { return CSTR.DecimalYear(DateTime.Now); }

        /// <summary>Seconds as decimal hours.</summary>
        public static double rSecondstoTime(double seconds) { return seconds / 3600.0; }

        // ---- lineage (recorded by the host for metadata: the parameters go to StandIn.Metadata) ----

        public static void AddLineageParameter(string name, string value) { StandIn.Metadata.Parameters.Add(new System.Collections.Generic.KeyValuePair<string, string>(name, value)); }
        public static void ClearLineageSources() { }
        public static void RemoveLineageSource(string source) { }
    }
}
