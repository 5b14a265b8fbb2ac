/*
 * Looks up help text for an editor function name. The text comes from an XML file in the add-on
 * resource folder, which is parsed once on the first lookup and kept in a static dictionary for
 * later calls.
 */
using System;
using System.Collections.Generic;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    public static class EditorFunctionInformationController
    {
        private static Dictionary<string, string> _functionAndText = null;

        public static string GetTextFromFunctionName(string function)
        {
            if (_functionAndText == null)
            {
                _functionAndText = GetTextAndFunctionFromXml();
            }

            // Keys are stored lower case but the lookup is not lowered, so only lowercase names
            // match. Unknown names return an empty string.
            if (_functionAndText.ContainsKey(function))
            {
                return _functionAndText[function];
            }

            return string.Empty;
        }

        private static Dictionary<string, string> GetTextAndFunctionFromXml()
        {
            Dictionary<string, string> textAndFunction = new Dictionary<string, string>();

            //Get XML
            string informationPath = SBO.QuariFen.Addon.AddonData.GetAddonResourceFolder() + ("\\EditorFunctionInformation.xml");

            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            // With no resolver, loading does not fetch external resources referenced by the file.
            document.XmlResolver = null;
            document.Load(informationPath);

            System.Xml.XmlNodeList informationParent = document.GetElementsByTagName("information");
            foreach (System.Xml.XmlNode informationNode in informationParent)
            {
                string functions = string.Empty;
                string text = string.Empty;

                // An information element may list several function names separated by #. If a
                // child element appears twice, the later one wins.
                foreach (System.Xml.XmlNode tableNode in informationNode.ChildNodes)
                {
                    switch (tableNode.Name)
                    {
                        case "functions":
                            functions = tableNode.InnerText.ToLowerInvariant();
                            break;
                        case "text":
                            text = tableNode.InnerText;
                            break;
                    }
                }

                string[] functionArray = functions.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string function in functionArray)
                {
                    // Dictionary.Add throws when a name appears twice in the file. That aborts
                    // loading and leaves the cache null, so the next lookup parses the file again.
                    textAndFunction.Add(function, text);
                }
            }

            return textAndFunction;
        }
    }
}
