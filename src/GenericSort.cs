/*
 * Sorts objects by a named property through reflection, for callers that take a non-generic
 * IComparer. The base class stores the property name and a sign, 1 for ascending and -1 for
 * descending. The generic comparer multiplies the CompareTo result of the two property values by
 * that sign.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

namespace DRALAREN.Tools
{
    public class ObjectPropertyComparer
    {
        protected string m_propertyName;
        protected int m_sortOrder = 0;

        public ObjectPropertyComparer(string propertyName, ListSortDirection direction)
        {
            m_propertyName = propertyName;
            m_sortOrder = direction == ListSortDirection.Ascending ? 1 : -1;
        }
    }

    // This comparer is for TObjects that implement the IComparable interface for TProperty
    public class ObjectIComparePropertyComparer<TObject, TProperty> : ObjectPropertyComparer,  IComparer
        where TObject : class
        where TProperty : IComparable
    {
        public ObjectIComparePropertyComparer(string propertyName, ListSortDirection direction) : base (propertyName, direction) {}

        public int Compare(Object x, Object y)
        {
            TObject objectX = x as TObject;
            TObject objectY = y as TObject;

            // If TObject has no public property of that name, or either value is null, the pair
            // counts as equal; otherwise values 3 and 5 give -1 ascending and 1 descending.
            PropertyInfo pi = typeof(TObject).GetProperty(m_propertyName);
            if (pi == null)
            {
                return 0;
            }

            TProperty valueX = (TProperty)(pi.GetValue(objectX, null));
            TProperty valueY = (TProperty)(pi.GetValue(objectY, null));
            if ((valueX == null) || (valueY == null))
            {
                return 0;
            }

            return (valueX.CompareTo(valueY)) * (m_sortOrder);
        }
    }

}
