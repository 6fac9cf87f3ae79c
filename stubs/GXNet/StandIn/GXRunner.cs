// Stand-in for the host's GX loader (not the real host): starts a GX by its host name.
// "x.dll(Namespace.Class;Method)" loads x.dll beside the host, creates the class through its
// (int) constructor and calls the method. Any other name is a GX of the host or of the wider
// product that is not here: ExternalGX does the plainest version of its work.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace StandIn
{
    public static class GXRunner
    {
        static readonly Regex DotNetName = new Regex(@"^\s*([^()]+?\.dll)\s*\(\s*([\w.]+)\s*;\s*(\w+)\s*\)\s*$", RegexOptions.IgnoreCase);

        /// <summary>Message of the last GX that failed, for the host runner.</summary>
        public static string LastFailure;

        /// <summary>Runs a GX: 0 done, -1 cancelled, 1 failed.</summary>
        public static int Run(string name)
        {
            GXEnd? outer = Session.Ending;
            Session.Ending = null;
            try
            {
                Session.Print("GX", name);
                Match m = DotNetName.Match(name);
                // A GX of an assembly that is not beside the host is one of the host's or the wider product's.
                Assembly asm = m.Success ? FindAssembly(m.Groups[1].Value) : null;
                if (asm == null)
                    return ExternalGX.Run(name);
                Metadata.CurrentGX = name;
                Metadata.Parameters.Clear();
                Invoke(asm, m.Groups[2].Value, m.Groups[3].Value);
                return (int)(Session.Ending ?? GXEnd.Done);
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                var end = e as GXEndException;
                GXEnd result = end != null ? end.End : GXEnd.Failed;
                if (result == GXEnd.Failed)
                {
                    LastFailure = e.Message;
                    if (end == null && !(e is GXError)) LastFailure = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
                    Session.Errors.Add(e.Message);
                }
                return (int)result;
            }
            finally
            {
                Session.Ending = outer;
            }
        }

        /// <summary>The GX assembly: loaded already, or the file beside the host; null when neither.</summary>
        static Assembly FindAssembly(string dll)
        {
            string name = Path.GetFileNameWithoutExtension(dll);
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(dll));
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase))
                ?? (File.Exists(path) ? Assembly.LoadFrom(path) : null);
        }

        static void Invoke(Assembly asm, string typeName, string method)
        {
            Type type = asm.GetType(typeName, false, true);
            if (type == null)
                throw new GXEndException(GXEnd.Failed, "GX class not found: " + typeName);
            MethodInfo run = type.GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static, null, Type.EmptyTypes, null);
            if (run == null)
                throw new GXEndException(GXEnd.Failed, "GX method not found: " + typeName + "." + method);
            object gx = run.IsStatic ? null : Activator.CreateInstance(type, new object[] { 1 });
            try
            {
                run.Invoke(gx, null);
            }
            finally
            {
                var d = gx as IDisposable;
                if (d != null) d.Dispose();
            }
        }
    }
}
