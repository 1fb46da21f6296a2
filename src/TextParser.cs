/*
 * Reads delimited text files into DataTables of string columns, and writes DataTables back out as
 * comma-separated text. TextParserFactory picks a TextParser by file extension or format name, and
 * setting Format chooses the regex LineToArray uses to split each line. Parse skips lines the
 * filter rejects and lines before the header row, builds columns from the header row or the first
 * data row, and then requires every later row to have the same field count. The header row index
 * and the parse-header flag must be set before Parse.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

namespace DRALAREN.Tools
{
    public class TextParserFactory
    {
        public static ITextParser CreateTextParserFile(string filePath)
        {
            string extension = System.IO.Path.GetExtension(filePath);
            // The comparison ignores case, so "DATA.CSV" is parsed as CSV; any extension other
            // than .csv or .txt gives null.
            if (String.Compare(extension, ".csv", true) == 0)
            {
                return (CreateTextParserFormat(TextParserParameters.FormatType.Csv));
            }
            else if (String.Compare(extension, ".txt", true) == 0) 
            {
                return (CreateTextParserFormat(TextParserParameters.FormatType.TabDelimited));
            }
            return (null); 
        }

        public static ITextParser CreateTextParserFormat(TextParserParameters.FormatType format)
        {
            return (new TextParser(format));
        }

        public static ITextParser CreateTextParserFormat(string format)
        {   
            // Accepts "csv", "tab" or "raw" in any case; anything else returns null.
            if (string.Compare(format, "csv", true) == 0)
            {
                return (new TextParser(TextParserParameters.FormatType.Csv)); 
            }
            else if (string.Compare(format, "tab", true) == 0)
            {
                return (new TextParser(TextParserParameters.FormatType.TabDelimited));
            }
            else if (string.Compare(format, "raw", true) == 0)
            {
                return (new TextParser(TextParserParameters.FormatType.Raw));
            }
            return (null);
        }
    }


    public class TextParserParameters
    {
        public enum FormatType
        {
            Csv = 0,
            TabDelimited,
            Raw
        }

        /// <summary>
        /// Marks that no header row is set, and inside Parse it also serves as the value meaning no
        /// columns have been created yet.
        /// </summary>
        public const int NO_HEADER_ROW = -1;
    }

    public class TextParser : ITextParser
    {
        #region Constructor

        public TextParser(TextParserParameters.FormatType format)
        {
            Format = format;
        }

        #endregion

        #region Properties

        public TextParserParameters.FormatType Format
        { 
            get { return m_format; }
            set 
            { 
                m_format = value;
                switch (m_format)
                {
                    case TextParserParameters.FormatType.Csv:
                        // Splits on a comma only when an even number of quote characters follows
                        // it up to the end of the line, that is, when the comma lies outside
                        // quotes. For example, a,"b,c",d gives a, "b,c" and d, and the quotes stay
                        // in the field.
                        m_regExp = new Regex(",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");
                        break;
                    case TextParserParameters.FormatType.TabDelimited:
                        m_regExp = new Regex("\t(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");
                        break;
                    case TextParserParameters.FormatType.Raw:
                        m_regExp = null;
                        break;
                    default:
                        // Reached only for an enum value outside the three named members, such as
                        // a cast integer.
                        throw (new Exception(
                            string.Format(Resources.Error_3, Format.ToString())));
                }
            }
        }

        public int GetHeaderRow() { return m_headerRow; }

        public void SetHeaderRow(int headerRow) { m_headerRow = headerRow; }

        public bool GetParseHeaderRow() { return m_doParseHeaderRow; }

        public void SetParseHeaderRow(bool doParseHeaderRow) { m_doParseHeaderRow = doParseHeaderRow; }


        #endregion

        #region Public Functions

        public DataTable Parse(string filePath)
        {
            return Parse(filePath, null);
        }

        public DataTable Parse(string filePath, Func<string, bool> FilterRow)
        {
            if (!File.Exists(filePath))
            {
                throw (new Exception(
                    string.Format(Resources.Error_1, filePath)));
            }

            // A header row index must be set before a header can be parsed; with NO_HEADER_ROW the
            // first accepted line becomes data.
            if ((m_headerRow == TextParserParameters.NO_HEADER_ROW) && m_doParseHeaderRow)
            {
                throw (new Exception(string.Format(Resources.Error_4, filePath)));
            }

            DataTable dt = new DataTable();
            using (StreamReader sr = new StreamReader(filePath))
            {
                int dataRow = 0;
                int line = 0;
                int numberFieldsInRows = TextParserParameters.NO_HEADER_ROW;
                string rowData;
                // Without a filter, reading stops at the first empty line; with a filter, empty
                // lines are still passed to it and reading ends only at end of file.
                while (((rowData = sr.ReadLine()) != null) && (rowData.Length > 0 || FilterRow != null))
                {
                    // A line the filter returns true for is skipped entirely and does not advance
                    // dataRow, though it still counts in line.
                    if (FilterRow == null || !FilterRow(rowData))
                    {
                        // dataRow counts accepted lines from 0, and lines before the header index
                        // are dropped; with NO_HEADER_ROW (-1) every line passes.
                        if (dataRow >= GetHeaderRow())
                        {
                            string[] fields = LineToArray(rowData);
                            if (GetParseHeaderRow() && (dataRow == GetHeaderRow()))
                            {
                                numberFieldsInRows = CreateColumns(dt, fields);
                            }
                            if ((GetHeaderRow() == TextParserParameters.NO_HEADER_ROW) || (dataRow != GetHeaderRow()))
                            {
                                // When header names are not parsed, columns are created once, from
                                // the first data line, and numberFieldsInRows then holds its field
                                // count.
                                if (!GetParseHeaderRow() && (numberFieldsInRows == TextParserParameters.NO_HEADER_ROW))
                                {
                                    numberFieldsInRows = CreateColumns(dt, fields);
                                }
                                if (fields.Length == numberFieldsInRows)
                                {
                                    DataRow dr = dt.NewRow();
                                    for (int i = 0; i < fields.Length; i++)
                                    {
                                        dr[i] = fields[i];
                                    }
                                    dt.Rows.Add(dr);
                                }
                                else
                                {
                                    // The message gets the expected field count and the 1-based
                                    // physical line number, with filtered lines included.
                                    throw (new Exception(string.Format(Resources.Error_2,
                                        filePath, numberFieldsInRows, line + 1)));
                                }
                            }
                        }
                        dataRow++;
                    }
                    line++;
                }
            }

            return (dt);
        }

        public void GenerateCSVFile(DataTable dt, string filePath, bool doAppend)
        {
            StreamWriter sw = new StreamWriter(
                filePath, doAppend, new UTF8Encoding(false));
            int numFields = dt.Columns.Count;
            int fieldNumber = 0;
            // A line of column captions is written only to a fresh file and only when a header row
            // is set; appending writes data rows alone.
            if (!doAppend && (GetHeaderRow() != TextParserParameters.NO_HEADER_ROW))
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    sw.Write("{0}", dc.Caption);
                    if (fieldNumber < numFields - 1)
                    {
                        sw.Write(",");
                    }
                    fieldNumber++;
                }
                sw.WriteLine();
            }

            foreach (DataRow dr in dt.Rows)
            {
                fieldNumber = 0;
                while (fieldNumber < numFields)
                {
                    // Each value is written through its string formatting, with commas between
                    // fields but none after the last.
                    sw.Write("{0}", dr[fieldNumber]);
                    if (fieldNumber < numFields - 1)
                    {
                        sw.Write(",");
                    }
                    fieldNumber++;
                }
                sw.WriteLine();
            }
            sw.Close();
            // Called after Close, so the file is complete when it is handed to the debug viewer.
            FileDebugger.ShowFile(filePath);
        }

        #endregion

        #region Private Functions

        protected int CreateColumns(DataTable dt, string[] fields)
        {
            int numFields = fields.Length;
            for (int i = 0; i < numFields; i++)
            {
                string columnName;
                // Names come from the header fields only when headers are parsed; otherwise the
                // positional names Column0, Column1 and so on are used.
                if ((GetHeaderRow() != TextParserParameters.NO_HEADER_ROW) && GetParseHeaderRow())
                {
                    columnName = fields[i];
                }
                else
                {
                    columnName = "Column" + i.ToString();
                }
                dt.Columns.Add(columnName, typeof(string));
            }
            return numFields;
        }

        protected string[] LineToArray(string rowData)
        {
            // Raw format keeps the whole line as one field.
            return ((m_regExp == null) ? new string[] { rowData } : m_regExp.Split(rowData));
        }

        #endregion

        #region Member Variables

        protected Regex m_regExp;
        protected TextParserParameters.FormatType m_format;
        protected bool m_doParseHeaderRow;
        protected int m_headerRow = TextParserParameters.NO_HEADER_ROW;

        #endregion
    }
 }
