/*
 * Tests the XML helpers. XmlWrapper reads values and attributes with defaults and adds elements.
 * Three sorters order elements by a date, int or string attribute. Persist serializes to and from
 * strings and files. The values are read under both the current culture and de-DE to show that
 * decimal parsing does not follow the thread culture. Serialization tests round-trip a small Point
 * object.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Xunit;

namespace DRALAREN.Tools.Tests
{
    /// <summary>
    /// XmlSerializer needs a public type with a parameterless constructor and public read-write
    /// properties, which Point provides.
    /// </summary>
    public class Point
    {
        public int X { get; set; }
        public string Name { get; set; }
    }

    public class XmlTests
    {
        [Fact]
        public void XmlWrapper_ReadsValuesAndAttributesWithDefaults_AndAddElementNests()
        {
            XmlDocument doc = new XmlDocument();
            // Node n holds attributes and child elements with the same names, so value and
            // attribute lookups can be told apart.
            doc.LoadXml("<r><n d=\"2.5\" i=\"7\" b=\"true\" s=\"x\" bad=\"z\"><d>1.5</d><i>42</i><s>text</s><bad>z</bad></n></r>");
            XmlNode n = doc.SelectSingleNode("r/n");

            // The document overload takes a full path from the root; the node overload below takes
            // a path relative to n.
            Assert.Equal(1.5, XmlWrapper.GetValueDouble(doc, "r/n/d", -1));
            Assert.Equal(42, XmlWrapper.GetValueInt(n, "i", -1));
            Assert.Equal("text", XmlWrapper.GetValueString(n, "s", "none"));
            // Text that cannot be parsed, like "z", gives the default, and so does a missing
            // element.
            Assert.Equal(-1, XmlWrapper.GetValueInt(n, "bad", -1));
            Assert.Equal(-1, XmlWrapper.GetValueDouble(n, "missing", -1));
            Assert.Equal("none", XmlWrapper.GetValueString(n, "missing", "none"));

            Assert.Equal(2.5, XmlWrapper.GetAttributeDouble(n, "d"));
            Assert.Equal(7, XmlWrapper.GetAttributeInt(n, "i"));
            Assert.True(XmlWrapper.GetAttributeBool(n, "b"));
            Assert.Equal("x", XmlWrapper.GetAttributeString(n, "s"));
            // The overload with a default returns it when the attribute cannot be parsed or is
            // absent.
            Assert.Equal(9, XmlWrapper.GetAttributeInt(n, "bad", 9));
            Assert.Equal("dflt", XmlWrapper.GetAttributeString(n, "missing", "dflt"));
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so reading 1.5 and 2.5 correctly shows
            // the parsing ignores the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5, XmlWrapper.GetValueDouble(n, "d", -1));
                Assert.Equal(2.5, XmlWrapper.GetAttributeDouble(n, "d"));
            }
            finally
            {
                // Restoring the culture in finally keeps other tests in the same thread
                // unaffected.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // AddElement appends the new element under the parent and returns it, so the next call
            // nests leaf inside child.
            XmlNode child = XmlWrapper.AddElement(doc, n, "child", "");
            XmlWrapper.AddElement(doc, child, "leaf", "v");
            Assert.Equal("v", XmlWrapper.GetValueString(doc, "r/n/child/leaf", ""));
        }

        /// <summary>
        /// Sorts three elements with the given comparer and returns one attribute from each, in
        /// sorted order.
        /// </summary>
        private static string[] Sorted(System.Collections.IComparer comparer, string attribute)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<r><e d=\"2024-03-01\" i=\"10\" s=\"b\"/><e d=\"2023-12-31\" i=\"9\" s=\"c\"/><e d=\"2024-01-15\" i=\"100\" s=\"a\"/></r>");
            XmlElement[] elements = doc.DocumentElement.ChildNodes.Cast<XmlElement>().ToArray();
            Array.Sort(elements, comparer);
            return elements.Select(e => e.GetAttribute(attribute)).ToArray();
        }

        [Fact]
        public void XmlSorters_SortElementsByAttributeAscendingAndDescending()
        {
            // Dates are compared as dates, so 2023-12-31 sorts before both 2024 values.
            Assert.Equal(new[] { "2023-12-31", "2024-01-15", "2024-03-01" }, Sorted(new XmlDateSorter("d", ListSortDirection.Ascending), "d"));
            Assert.Equal(new[] { "2024-03-01", "2024-01-15", "2023-12-31" }, Sorted(new XmlDateSorter("d", ListSortDirection.Descending), "d"));
            // Compared as text the order would be 10, 100, 9; numeric comparison gives 9, 10, 100.
            Assert.Equal(new[] { "9", "10", "100" }, Sorted(new XmlIntSorter("i", ListSortDirection.Ascending), "i"));
            Assert.Equal(new[] { "100", "10", "9" }, Sorted(new XmlIntSorter("i", ListSortDirection.Descending), "i"));
            Assert.Equal(new[] { "a", "b", "c" }, Sorted(new XmlStringSorter("s", ListSortDirection.Ascending), "s"));
            Assert.Equal(new[] { "c", "b", "a" }, Sorted(new XmlStringSorter("s", ListSortDirection.Descending), "s"));
        }

        [Fact]
        public void SerializeObjectString_WritesDeclarationOnlyWhenAsked_AndRoundTrips()
        {
            Point point = new Point { X = 3, Name = "p" };
            // With no XML string and an object given, the object is serialized. The last argument
            // controls whether the XML declaration is written.
            string withDecl = (string)Persist.SerializeObjectString(null, point, typeof(Point), true);
            string withoutDecl = (string)Persist.SerializeObjectString(null, point, typeof(Point), false);

            Assert.StartsWith("<?xml", withDecl);
            Assert.DoesNotContain("<?xml", withoutDecl);
            foreach (string xml in new[] { withDecl, withoutDecl })
            {
                // With an XML string and no object, the string is deserialized, both with and
                // without a declaration.
                Point back = (Point)Persist.SerializeObjectString(xml, null, typeof(Point), false);
                Assert.Equal(3, back.X);
                Assert.Equal("p", back.Name);
            }
        }

        [Fact]
        public void SerializeObjectFile_RoundTripsThroughFile_AndEmptyNameReturnsNull()
        {
            // GetTempFileName creates an empty file that the finally block deletes.
            string path = Path.GetTempFileName();
            try
            {
                // Writing an object to the file returns null; passing a null object reads it back
                // instead.
                Assert.Null(Persist.SerializeObjectFile(path, new Point { X = 4, Name = "f" }, typeof(Point)));
                Point back = (Point)Persist.SerializeObjectFile(path, null, typeof(Point));
                Assert.Equal(4, back.X);
                Assert.Equal("f", back.Name);
            }
            finally
            {
                File.Delete(path);
            }
            // An empty file name returns null.
            Assert.Null(Persist.SerializeObjectFile("", null, typeof(Point)));
        }
    }
}
