/*
 * Reads typed values from XML nodes, from child nodes found by XPath and from attributes, and
 * appends text elements to a document. Each reader has an out form returning whether a value was
 * found and parsed, and default-returning forms layered on it; XPath forms run SelectSingleNode
 * and delegate to the node forms. A null node, missing child or attribute, or unparseable text
 * yields false or the default. Doubles parse with the invariant culture, integers with the current
 * culture.
 */
using System;
using System.Globalization;
using System.Xml;

namespace DRALAREN.Tools
{
    // helper class for simplyfing XmlDocument access

    public class XmlWrapper
    {
        #region Xml SelectSingleNode Shortcuts
        /// <summary>
        /// Null node yields 0 and false. Parsing uses the invariant culture, so "1.5" reads the
        /// same under every culture.
        /// </summary>
        public static bool GetValue(XmlNode node, out double T)
        {
            if (node != null)
                return double.TryParse(node.InnerText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out T);
            T = 0;
            return false;
        }
        /// <summary>
        /// Unlike the double form, int.TryParse here uses the current culture and integer style, so
        /// "1,000" or "2.0" fails, giving 0 and false.
        /// </summary>
        public static bool GetValue(XmlNode node, out int T)
        {
            if (node != null)
                return int.TryParse(node.InnerText, out T);
            T = 0;
            return false;
        }
        /// <summary>
        /// A present node always succeeds, even with empty text, so true means the node exists, not
        /// that it has content.
        /// </summary>
        public static bool GetValue(XmlNode node, out string T)
        {
            if (node != null)
            {
                T = node.InnerText;
                return true;
            }
            T = "";
            return false;
        }

        // sample xPath expression: "PERFORMANCE/TOTAL_TIME_SECONDS"
        public static bool GetValue(XmlNode node, string xPath, out double T)
        {
            // A null node stops here; otherwise a missing XPath match becomes a null node, which
            // the node overload turns into 0 and false.
            if (node != null)
                return GetValue(node.SelectSingleNode(xPath), out T);
            T = 0;
            return false;
        }
        public static bool GetValue(XmlNode node, string xPath, out int T)
        {
            if (node != null)
                return GetValue(node.SelectSingleNode(xPath), out T);
            T = 0;
            return false;
        }
        public static bool GetValue(XmlNode node, string xPath, out string T)
        {
            if (node != null)
                return GetValue(node.SelectSingleNode(xPath), out T);
            T = "";
            return false;
        }

        /// <summary>
        /// Folds both failures, missing node and unparseable text, into defaultValue; text "abc"
        /// with default 5.0 returns 5.0.
        /// </summary>
        public static double GetValueDouble(XmlNode node, double defaultValue)
        {
            double value;
            if (!GetValue(node, out value))
                return defaultValue;
            return value;
        }

        public static int GetValueInt(XmlNode node, int defaultValue)
        {
            int value;
            if (!GetValue(node, out value))
                return defaultValue;
            return value;
        }

        /// <summary>
        /// Returns InnerText directly, so an empty element yields "" rather than defaultValue.
        /// </summary>
        public static string GetValueString(XmlNode node, string defaultValue)
        {
            if (node == null)
                return defaultValue;
            return node.InnerText;
        }

        /// <summary>
        /// A null node and an XPath with no match both return defaultValue; a found node with bad
        /// text also returns it via GetValueDouble.
        /// </summary>
        public static double GetValueDouble(XmlNode node, string xPath, double defaultValue)
        {
            if (node != null)
            {
                XmlNode n = node.SelectSingleNode(xPath);
                return GetValueDouble(n, defaultValue);
            }
            return defaultValue;
        }

        public static int GetValueInt(XmlNode node, string xPath, int defaultValue)
        {
            if (node != null)
            {
                XmlNode n = node.SelectSingleNode(xPath);
                return GetValueInt(n, defaultValue);
            }
            return defaultValue;
        }

        public static string GetValueString(XmlNode node, string xPath, string defaultValue)
        {
            if (node != null)
            {
                XmlNode n = node.SelectSingleNode(xPath);
                return GetValueString(n, defaultValue);
            }
            return defaultValue;
        }
        #endregion

        #region Xml Attribute Shortcuts

        /// <summary>
        /// A missing attribute yields 0 and false; a present one that fails to parse yields
        /// TryParse's 0 and false.
        /// </summary>
        public static bool GetAttribute(XmlNode node, string attributeName, out double T)
        {
            if (node != null)
            {
                XmlAttribute a = node.Attributes[attributeName];
                if (a != null)
                    return double.TryParse(a.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out T);
            }
            T = 0;
            return false;
        }

        public static bool GetAttribute(XmlNode node, string attributeName, out int T)
        {
            if (node != null)
            {
                XmlAttribute a = node.Attributes[attributeName];
                if (a != null)
                    return int.TryParse(a.Value, out T);
            }
            T = 0;
            return false;
        }

        /// <summary>
        /// bool.TryParse accepts only "true" or "false", ignoring case and surrounding whitespace,
        /// so "1" or "yes" yields false with a false return.
        /// </summary>
        public static bool GetAttribute(XmlNode node, string attributeName, out bool T)
        {
            if (node != null)
            {
                XmlAttribute a = node.Attributes[attributeName];
                if (a != null)
                    return bool.TryParse(a.Value, out T);
            }
            T = false;
            return false;
        }

        /// <summary>
        /// An empty attribute value still returns true; only a null node or missing attribute
        /// returns false.
        /// </summary>
        public static bool GetAttribute(XmlNode node, string attributeName, out string T)
        {
            if (node != null)
            {
                XmlAttribute a = node.Attributes[attributeName];
                if (a != null)
                {
                    T = a.Value;
                    return true;
                }
            }
            T = "";
            return false;
        }

        /// <summary>
        /// Fixed fallback of 0, so a missing attribute and one holding "0" look the same; the out
        /// form tells them apart.
        /// </summary>
        public static double GetAttributeDouble(XmlNode node, string attributeName)
        {
            double value;
            if (GetAttribute(node, attributeName, out value))
                return value;
            return 0;
        }

        public static int GetAttributeInt(XmlNode node, string attributeName)
        {
            int value;
            if (GetAttribute(node, attributeName, out value))
                return value;
            return 0;
        }

        public static bool GetAttributeBool(XmlNode node, string attributeName)
        {
            bool value;
            if (GetAttribute(node, attributeName, out value))
                return value;
            return false;
        }

        public static string GetAttributeString(XmlNode node, string attributeName)
        {
            string value;
            if (GetAttribute(node, attributeName, out value))
                return value;
            return "";
        }

        /// <summary>
        /// Returns defaultValue for a null node, missing attribute or unparseable value.
        /// </summary>
        public static double GetAttributeDouble(XmlNode node, string attributeName, double defaultValue)
        {
            double value;
            if (GetAttribute(node, attributeName, out value))
                return value;
            return defaultValue;
        }

        public static int GetAttributeInt(XmlNode node, string attributeName, int defaultValue)
        {
            int value;
            if (GetAttribute(node, attributeName, out value))
                return value;
            return defaultValue;
        }

        public static bool GetAttributeBool(XmlNode node, string attributeName, bool defaultValue)
        {
            bool value;
            if (GetAttribute(node, attributeName, out value))
                return value;
            return defaultValue;
        }

        /// <summary>
        /// Reads the attribute directly; an empty value is returned as is, not replaced by
        /// defaultValue.
        /// </summary>
        public static string GetAttributeString(XmlNode node, string attributeName, string defaultValue)
        {
            if (node != null)
            {
                XmlAttribute a = node.Attributes[attributeName];
                if (a != null)
                    return a.Value;
            }
            return defaultValue;
        }
        #endregion

        /// <summary>
        /// The element is created by xmlDocument, so root must belong to that document or
        /// AppendChild throws; InnerText stores the value as escaped text.
        /// </summary>
        public static XmlNode AddElement(XmlDocument xmlDocument, XmlNode root, string elementName, string elementValue)
        {
            XmlElement elem = xmlDocument.CreateElement(elementName);
            elem.InnerText = elementValue;
            root.AppendChild(elem);
            // Returning the new element lets callers nest further AddElement calls under it.
            return elem;
        }
    }
}
