/*
 * Comparers that order XmlElement objects by one attribute, read as a date, an integer or plain
 * text. The base class stores the attribute name and a sign, 1 for ascending or -1 for descending,
 * and each Compare multiplies its result by that sign.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;

namespace DRALAREN.Tools
{
    public class XmlSorter
    {
        protected string m_attributeName;
        protected int m_sortOrder = 0;

        public XmlSorter(string attributeName, ListSortDirection direction)
        {
            m_attributeName = attributeName;
            m_sortOrder = (direction == ListSortDirection.Ascending) ? 1 : -1;
        }
    }

    public class XmlDateSorter : XmlSorter, System.Collections.IComparer
    {
        public XmlDateSorter(string attributeName, ListSortDirection direction) : base(attributeName, direction) { }

        public int Compare(Object x, Object y)
        {
            XmlElement xX = x as XmlElement;
            XmlElement yY = y as XmlElement;
            DateTime a;
            // A missing attribute reads as an empty string, which fails to parse, so any pair with
            // an unparsable value is reported as equal.
            if (!DateTime.TryParse(xX.GetAttribute(m_attributeName), out a)) 
            {
                return 0;
            }
            DateTime b;
            if (!DateTime.TryParse(yY.GetAttribute(m_attributeName), out b)) 
            {
                return 0;
            }
            return a.CompareTo(b) * m_sortOrder;
        }
    }

    public class XmlIntSorter : XmlSorter, System.Collections.IComparer
    {
        public XmlIntSorter(string attributeName, ListSortDirection direction) : base(attributeName, direction) { }

        public int Compare(Object x, Object y)
        {
            XmlElement xX = x as XmlElement;
            XmlElement yY = y as XmlElement;
            int a;
            // Numeric comparison puts "9" before "10" in ascending order, whereas XmlStringSorter
            // compares the text and usually puts "10" first.
            if (!int.TryParse(xX.GetAttribute(m_attributeName), out a))
                return 0;
            int b;
            if (!int.TryParse(yY.GetAttribute(m_attributeName), out b))
                return 0;
            return a.CompareTo(b) * m_sortOrder;
        }
    }

    public class XmlStringSorter : XmlSorter, System.Collections.IComparer
    {
        public XmlStringSorter(string attributeName, ListSortDirection direction) : base(attributeName, direction) { }

        public int Compare(Object x, Object y)
        {
            XmlElement xX = x as XmlElement;
            XmlElement yY = y as XmlElement;
            // Uses culture-sensitive string CompareTo on the raw attribute text; a missing
            // attribute reads as an empty string and sorts before any non-empty value in ascending
            // order.
            return xX.GetAttribute(m_attributeName).CompareTo(yY.GetAttribute(m_attributeName)) * m_sortOrder;
        }
    }
}
