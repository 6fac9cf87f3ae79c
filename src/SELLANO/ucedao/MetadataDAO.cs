/*
 * Reads and edits an XML metadata file that sits beside a dataset, using XPath with gmd and geo
 * prefixes bound in the constructor. The document is loaded once, at construction, and only if the
 * file exists; otherwise the document and namespace manager stay null. Lookups guard with
 * MetadataExists, which checks the disk again rather than checking whether the document was
 * loaded. GetProcessesFromXML lists the lineage process elements, and per-process helpers read
 * their name, date and time, and parameters. SetProcessParameters changes or appends parameter
 * elements in memory, and Save writes the whole document back to the same path.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Ixritra.GX.CS.SELLANO.ucedao
{
    /// <summary>
    /// MD_Metadata/geo:ixritra/geo:dataset/geo:lineage/geo:process
    /// </summary>

    class MetadataDAO
    {
        /// <summary>
        /// This is an absolute path from the document root, and its prefixes resolve through the
        /// manager built in the constructor.
        /// </summary>
        private const string XPATH_PROCESSES = "/gmd:MD_Metadata/geo:ixritra/geo:dataset/geo:lineage/geo:process";
        private const string NS_GMD = "http://www.isotc211.org/2005/gmd";
        private const string NS_GEO = "http://www.ixritra.com/schema/geo";

        private string metadataPath;
        private XmlNamespaceManager nsmgr;
        private XmlDocument doc;

        public MetadataDAO(string metadataPath)
        {
            this.metadataPath = metadataPath;
            // When the file is missing, NamespaceManager later returns null.
            if (File.Exists(metadataPath))
            {
                this.doc = new XmlDocument();
                doc.Load(metadataPath);
                
                nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("gmd", NS_GMD);
                nsmgr.AddNamespace("geo", NS_GEO); 
            }

        }
        public XmlNamespaceManager NamespaceManager
        {
            get { return nsmgr; }
        }
        /// <summary>
        /// It returns an empty string both when nothing matches and when the matching node has no
        /// text, so the caller cannot tell these cases apart.
        /// </summary>
        public string GetValueFromMetadata(string xpath)
        {
            XmlNode nd = GetNodeFromMetadata(xpath);
            if (nd == null)
            {
                return string.Empty;
            }
            return nd.InnerText;
        }
        private XmlNode GetNodeFromMetadata(string xpath)
        {
            if (! MetadataExists())
            {
                return null;
            }

            XmlNodeList nodes = this.doc.SelectNodes(xpath, NamespaceManager);
            if (nodes.Count < 1)
            {
                return null;
            }

            // Only the first of several matches is used.
            return nodes[0];
        }
        public string GetAttributeFromMetadata(string xpath, string attribute)
        {
            XmlNode nd = GetNodeFromMetadata(xpath);
            if (nd != null)
            {
                // The named attribute is read from the first matching node. An empty string comes
                // back only when no node matches.
                return nd.Attributes.GetNamedItem(attribute).InnerText;
            }
            return string.Empty;
        }

        public bool MetadataExists()
        {
            // The disk is checked on every call, so the result can change after construction even
            // though the document is never reloaded.
            return File.Exists(this.metadataPath);
        }
        public string GetMetadataFilePath()
        {
            return this.metadataPath;
        }

        public XmlNodeList GetProcessesFromXML()
        {
            if (!MetadataExists())
            {
                return null;
            }
            return this.doc.SelectNodes(MetadataDAO.XPATH_PROCESSES, this.NamespaceManager);
        }
        public string GetProcessName(XmlNode processNode)
        {
            //<geo:process name="Ixritra.GX.GridUtils.ChannelsToGrid;Run" date="2010-08-20" time="14:31:22" />
            //<geo:process range_1 = "range_1" name="LineOfSight.ExtractData.Extract" date="2014-01-15" time="17:16:35"/>

            XmlNode nameAttr = processNode.Attributes.GetNamedItem("name");

            // Only the name attribute is read, so extra attributes such as range_1 in the second
            // sample make no difference.
            return nameAttr.Value;
        }

        /// <summary>
        /// Only names containing ";run" in any case are shortened: the text between the last '.'
        /// and the first ';' is kept. For example, "Ixritra.GX.GridUtils.ChannelsToGrid;Run" gives
        /// "ChannelsToGrid". Other names come back unchanged.
        /// </summary>
        public static string GetSimpleName(string fullName)
        {
            string simpleName = fullName;
            if (fullName.ToLower().Contains(";run"))
            {
                // shorten to 'Extract'
                int baesName = 0;
                int endBaseName = fullName.Length;

                if (fullName.IndexOf('.') >= 0)
                {
                    baesName = fullName.LastIndexOf('.') + 1;
                }
                if (fullName.IndexOf(';') >= 0)
                {
                    endBaseName = fullName.IndexOf(';');
                }

                // For "LineOfSight.ExtractData.Extract;Run", the start is just after the last '.'
                // and the end is at the ';', which gives "Extract".
                simpleName = fullName.Substring(baesName, endBaseName - baesName);
            }
            return simpleName;
        }

        public DateTime GetProcessTimeStamp(XmlNode processNode)
        {
            //<geo:process name="Ixritra.GX.GridUtils.ChannelsToGrid;Run" date="2010-08-20" time="14:31:22" />

            XmlNode dateAttr = processNode.Attributes.GetNamedItem("date");
            XmlNode timeAttr = processNode.Attributes.GetNamedItem("time");

            string[] dateElm = dateAttr.Value.Split(new char[] { '-' });
            string[] timeElm = timeAttr.Value.Split(new char[] { ':' });

            DateTime result;
            result = new DateTime();
            // Date and time are first joined with 'T' and parsed as one string. If parsing fails,
            // result holds DateTime.MinValue, which is returned unless both parts split into at
            // least three pieces.
            bool  isParsed = DateTime.TryParse(string.Format("{0}T{1}", dateAttr.Value, timeAttr.Value), out result);
                
            if (!isParsed && dateElm.Length >=3 && timeElm.Length >= 3)
            {
                bool allOK = true;

                int year = -1;
                int month = -1;
                int day = -1;
                int hours = -1;
                int min = -1;
                int sec = -1;

                allOK = int.TryParse(dateElm[0], out year);
                allOK &= int.TryParse(dateElm[1], out month);
                allOK &= int.TryParse(dateElm[2], out day);

                allOK &= int.TryParse(timeElm[0], out hours);
                allOK &= int.TryParse(timeElm[1], out min);
                allOK &= int.TryParse(timeElm[2], out sec);

                result = new DateTime(year, month, day, hours, min, sec);
            }
                
            return result;
        }
       
        public Dictionary<string, string> GetProcessParameters(XmlNode processNode)
        {

            // <geo:parameter name="Ixritra_surf1_line" value="LineNum" type="string" />

            Dictionary<string, string> paramItems = new Dictionary<string, string>();

            XmlNodeList parameterNodes = processNode.SelectNodes("geo:parameter", this.NamespaceManager);

            foreach (XmlNode parameter in parameterNodes)
            {
                XmlNode nameAttr = parameter.Attributes.GetNamedItem("name");
                XmlNode valAttr = parameter.Attributes.GetNamedItem("value");

                // Two parameter elements with the same name make Add throw an ArgumentException.
                paramItems.Add(nameAttr.Value, valAttr.Value);
            }

            return paramItems;
        }
        public void SetProcessParameters(XmlNode processNode, Dictionary<string, string> processParamValues )
        {
            
            // set the value for the attribute if it exists
           /* <geo:parameter name="surveydb" value="" type="surveydb" ></geo:parameter>
		    <geo:parameter name="dbname" value="" type="string" ></geo:parameter>
		    <geo:parameter name="overwrite" value="true" type="boolean" ></geo:parameter>
	       */

            foreach (string keyName in processParamValues.Keys )
            {
                // The key is placed inside single quotes in the XPath filter, and only the first
                // matching parameter has its value changed.
                XmlNodeList paramNodes = processNode.SelectNodes(string.Format("geo:parameter[@name='{0}']", keyName), NamespaceManager);
                if (paramNodes.Count > 0)
                {
                    XmlNode nodeName = paramNodes[0].Attributes.GetNamedItem("name");
                    XmlNode nodeValue = paramNodes[0].Attributes.GetNamedItem("value");

                    nodeValue.Value = processParamValues[keyName];
                }
                else
                {
                    // create a new node with parametrs and add it
                   XmlNode newParamNode = this.doc.CreateNode(XmlNodeType.Element, processNode.Prefix, "parameter", NS_GEO);

			       XmlAttribute nameAttr = this.doc.CreateAttribute("name");
                   nameAttr.Value = keyName;
                   XmlAttribute valueAttr = this.doc.CreateAttribute("value");
                   valueAttr.Value = processParamValues[keyName];
                   XmlAttribute typeAttr = this.doc.CreateAttribute("type");
                   typeAttr.Value = "string";

                   newParamNode.Attributes.Append(nameAttr);
                   newParamNode.Attributes.Append(valueAttr);
                   newParamNode.Attributes.Append(typeAttr);

                   processNode.AppendChild(newParamNode);
                }
            }

        }
        public string GetSurveyDBName()
        {
            string dbName = string.Empty;
            bool isDbName = false;
            bool isVal = false;

            //The database name is in parameter element with @name="bUXODb::surveydb" ($gdb variable)
            // @value is data base path. 
            XmlNodeList processNodes = GetProcessesFromXML();
            if (processNodes == null)
            {
                return dbName;
            }

            // Processes and parameters are scanned in document order. For a parameter with
            // name="a::surveydb" followed by value="p", the name attribute sets isDbName, then the
            // value attribute sets path to p, which is returned. isVal is cleared after every
            // attribute, but isDbName is never cleared.
            foreach (XmlNode process in processNodes)
            {
                XmlNodeList parameterNodes = process.SelectNodes("geo:parameter", NamespaceManager);

                foreach (XmlNode parameter in parameterNodes)
                {
                    string path = string.Empty;

                    foreach (XmlAttribute attribute in parameter.Attributes)
                    {
                        if (attribute.Name.ToLower() == "name" && attribute.Value.ToLower().Contains("::surveydb"))
                        {
                            isDbName = true;
                        }

                        if (attribute.Name.ToLower() == "value")
                        {
                            path = attribute.Value;
                            isVal = true;
                        }

                        if (isDbName)
                        {
                            if (isVal)
                            {
                                dbName = path;
                                return dbName;
                            }
                        }

                        isVal = false;

                    }
                }
            }
            return dbName;
        }
        public static string CreateMetadataPath(string datasetPath)
        {
            // For example, "survey.gdb" becomes "survey.gdb.xml".
            return datasetPath + ".xml";
        }

        public void Save()
        {
            // It overwrites the file at metadataPath with the in-memory document, including any
            // parameter edits.
            this.doc.Save(this.metadataPath);
        }
    }
}
