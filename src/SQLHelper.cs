/*
 * Formats values as literal text for building SQL statements.
 */
using System;
using System.Globalization;

namespace DRALAREN.Tools
{
    public class SQLHelper
    {
        public static string SQLParam(string str) 
        { 
            // Doubling each quote keeps it inside the literal: O'Brien becomes N'O''Brien'.
            return string.Concat("N'", str.Replace("'", "''"), "'"); 
        }
        
        public static string SQLDate(DateTime dt) 
        { 
            return "'" + dt.ToString("G", DateTimeFormatInfo.InvariantInfo) + "'"; 
        }

        public static string SQLDateNull(string str) 
        { 
            return (str.Length == 0) ? "NULL" : SQLDate(DateTime.Parse(str));
        }

        public static string SQLFKey(long id)
        {
            // Negative ids stand for no reference: -1 gives NULL and 0 gives "0".
            return (id >= 0) ? id.ToString() : "NULL"; 
        }

    }
}
