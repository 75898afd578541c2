/*
 * Saves and restores the top-left position of a window in an XML file whose path comes from
 * StartupPath.CombineWithUserAppDataPath. StoreProfile writes a DraftAngleAnalysis_Profile root
 * with a DisplayPosition element holding left and top. LoadProfile reads the same file and hands
 * DisplayPosition to ParseDisplayPositionNode, which fills the point. Both methods catch every
 * exception: a failed store writes nothing further, and a failed load returns false.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;

namespace DraftAngleAnalysisPlugin
{
    public static class SettingsProfileProcessor
    {
        public static string GetProfileXmlName()
        {
            return StartupPath.CombineWithUserAppDataPath("SFP_DraftAngleAnalysis_Profile.xml");
        }

        /// <summary>
        /// Save active Window Position on App and data to xml.
        /// </summary>
        //! \param[in] Active Window Position on App - appBounds.
        internal static void StoreProfile(Rectangle appBounds)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(@"<DraftAngleAnalysis_Profile></DraftAngleAnalysis_Profile>");

                XmlNode xNode = xmlDoc.CreateNode(XmlNodeType.Element, "DisplayPosition", null);
                xmlDoc.DocumentElement.AppendChild(xNode);

                // Only Left and Top of appBounds are written; the size is not stored.
                XmlNode leftXNode = xmlDoc.CreateNode(XmlNodeType.Element, "left", null);
                leftXNode.InnerText = appBounds.Left.ToString();
                xNode.AppendChild(leftXNode);

                XmlNode topXNode = xmlDoc.CreateNode(XmlNodeType.Element, "top", null);
                topXNode.InnerText = appBounds.Top.ToString();
                xNode.AppendChild(topXNode);

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.OmitXmlDeclaration = true;
                settings.NewLineOnAttributes = true;

                string profileFile = GetProfileXmlName();
                // XmlWriter.Create overwrites any existing profile file at that path.
                XmlWriter xmlwriter = XmlWriter.Create(profileFile, settings);
                xmlDoc.WriteTo(xmlwriter);
                xmlwriter.Flush();
                xmlwriter.Close();

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Read Window Position on App and data from xml.
        /// </summary>
        //! \param[out] Active Window Position on App.
        internal static bool LoadProfile(ref Point locationPoint)
        {
            // result becomes true only when the whole file has been read. A missing
            // DisplayPosition, left or top still counts as success and leaves those coordinates
            // unchanged.
            bool result = false;
            try
            {
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, external resources referenced by the file are not fetched
                // while loading.
                xDoc.XmlResolver = null;
                string	profileFile = GetProfileXmlName();
                xDoc.Load(profileFile);

                XmlNode rootNode = xDoc.DocumentElement;
                // Only DisplayPosition children of the root are read; other elements are ignored.
                foreach (XmlNode rootItemNode in rootNode)
                {
                    switch (rootItemNode.Name)
                    {
                        case "DisplayPosition":
                            {
                                ParseDisplayPositionNode(rootItemNode, ref locationPoint);
                                break;
                            }
                    }
                }
                result = true;
            }
            catch (Exception)
            {
                return result;
            }
            return result;
        }
        static private void ParseDisplayPositionNode(XmlNode displayPositionNode, ref Point locationPoint)
        {
            foreach (XmlNode displayPositionItemNode in displayPositionNode)
            {
                switch (displayPositionItemNode.Name)
                {
                    case "left":
                        {
                            // int.Parse uses the current culture and throws on non-numeric text,
                            // which LoadProfile catches and turns into false. Because the point is
                            // updated in place as each element is parsed, X may already have been
                            // changed by then.
                            locationPoint.X = int.Parse(displayPositionItemNode.InnerText);
                            break;
                        }
                    case "top":
                        {
                            locationPoint.Y = int.Parse(displayPositionItemNode.InnerText);
                            break;
                        }
                }
            }
        }
    }
}
