using System;
using System.Xml;

using VDAAssistant.Backend.Global;

namespace VDAAssistant.Backend.Utility
{
    /// <summary>
    /// Reads Settings.xml beside the program.
    /// </summary>
    public static class XMLHelper
    {
        #region Methods
        /// <summary>
        /// Loads Settings.xml and returns operation(document, name), or defaultValue when the file
        /// is missing or unreadable.
        /// </summary>
        public static T Run<T>(Func<XmlDocument, string, T> operation, string name, T defaultValue)
        {
            var document = new XmlDocument();
            try
            {
                document.Load(Constant.SettingsPath);
            }
            catch (Exception)
            {
                return defaultValue;
            }
            return operation(document, name);
        }

        /// <summary>
        /// Whether the node exists; a null name means the Setting node, the first-run marker.
        /// </summary>
        public static bool IsNodeExist(XmlDocument document, string name)
        {
            return document.SelectSingleNode("//" + (name ?? "Setting")) != null;
        }

        /// <summary>
        /// The text of the node, or null when it is missing.
        /// </summary>
        public static string GetNodeText(XmlDocument document, string name)
        {
            XmlNode node = document.SelectSingleNode("//" + name);
            return node == null ? null : node.InnerText.Trim();
        }
        #endregion
    }
}
