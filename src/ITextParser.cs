/*
 * Contract for parsing a text file into a DataTable, with a settable header row, an optional
 * per-row filter, and writing a DataTable out as CSV.
 */
using System;
using System.Data;

namespace DRALAREN.Tools
{
    public interface ITextParser
    {

        int GetHeaderRow();
        void SetHeaderRow(int headerRow);
        bool GetParseHeaderRow();
        void SetParseHeaderRow(bool doParseHeaderRow);
        DataTable Parse(string filePath);
        DataTable Parse(string filePath, Func<string,bool> FilterRow);
        void GenerateCSVFile(DataTable dt, string filePath, bool doAppend);
    }
}
