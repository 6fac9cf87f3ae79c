// Stand-in for the host's dataset metadata (not the real host): when a database or a grid is
// synced, the host records in "<dataset>.xml" beside it the GX that is running (a lineage
// process with its date, time and the lineage parameters the GX gave), in the layout the
// project's metadata reader expects (MD_Metadata/geo:ixritra/geo:dataset/geo:lineage/geo:process).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace StandIn
{
    public static class Metadata
    {
        const string Gmd = "http://www.isotc211.org/2005/gmd", Geo = "http://www.ixritra.com/schema/geo";

        /// <summary>The .NET GX that is running (its host name), and the lineage parameters it gave.</summary>
        internal static string CurrentGX;
        internal static readonly List<KeyValuePair<string, string>> Parameters = new List<KeyValuePair<string, string>>();

        /// <summary>Adds the running GX as a process to the metadata of the dataset (a path).</summary>
        public static void Record(string dataset)
        {
            if (string.IsNullOrEmpty(CurrentGX) || string.IsNullOrEmpty(dataset)) return;
            string file = Path.Combine(Session.ProjectDir, dataset) + ".xml";
            var doc = new XmlDocument();
            if (File.Exists(file)) doc.Load(file);
            else doc.AppendChild(doc.CreateElement("gmd", "MD_Metadata", Gmd));
            XmlElement node = doc.DocumentElement;
            foreach (string name in new[] { "ixritra", "dataset", "lineage" })
            {
                XmlElement child = null;
                foreach (XmlNode n in node.ChildNodes)
                    if (n.LocalName == name && n.NamespaceURI == Geo) child = (XmlElement)n;
                node = child ?? (XmlElement)node.AppendChild(doc.CreateElement("geo", name, Geo));
            }
            XmlElement process = doc.CreateElement("geo", "process", Geo);
            DateTime now = DateTime.Now;
            process.SetAttribute("name", CurrentGX);
            process.SetAttribute("date", now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            process.SetAttribute("time", now.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            foreach (var p in Parameters)
            {
                XmlElement e = doc.CreateElement("geo", "parameter", Geo);
                e.SetAttribute("name", p.Key);
                e.SetAttribute("value", p.Value ?? "");
                process.AppendChild(e);
            }
            node.AppendChild(process);
            doc.Save(file);
        }
    }
}
