/*
 * Prints a CSV file's column names and then each of its rows, comma-joined, to the console. It
 * picks a parser from the file's extension and makes the first line the column names. It returns 0
 * on success, or 1 after printing the message of any exception.
 */
using System;
using System.Data;
using System.IO;
using System.Resources;
using DRALAREN.Tools;

namespace Example
{
    /// <summary>
    /// Prints the column names, then each row, of the CSV file named on the command line.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // Exactly one argument, the file path, is accepted; any other count prints usage and
            // exits with 1.
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: Example.exe FILE.csv");
                return 1;
            }
            try
            {
                ITextParser parser = TextParserFactory.CreateTextParserFile(args[0]);
                // The factory returns null when the extension names no known format, for example
                // .xml.
                if (parser == null)
                {
                    ErrorHandler errorHandler = new ErrorHandler(new ResourceManager("DRALAREN.Tools.Resources", typeof(TextParser).Assembly));
                    // Throws an Exception whose message is resource text 3 with the extension
                    // appended; the catch below prints it.
                    errorHandler.ThrowException(3, Path.GetExtension(args[0]));
                }
                // Row 0 is the header row, and parsing it turns the first line into column names
                // instead of a data row.
                parser.SetHeaderRow(0);
                parser.SetParseHeaderRow(true);
                DataTable dt = parser.Parse(args[0]);

                string[] names = new string[dt.Columns.Count];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = dt.Columns[i].ColumnName;
                }
                Console.WriteLine(string.Join(", ", names));
                foreach (DataRow row in dt.Rows)
                {
                    // ItemArray gives the row's field values in column order.
                    Console.WriteLine(string.Join(", ", row.ItemArray));
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
