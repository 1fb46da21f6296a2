/*
 * Tests TextParser through TextParserFactory against files written to a temporary folder. The
 * factory picks a parser by file extension or format name. The parser is then set up with header
 * row options and reads a file into a DataTable. The tests cover CSV quoting, tab and raw formats
 * with a line filter, and the exact error messages. They also write a CSV from a table, append to
 * it, and read it back.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace DRALAREN.Tools.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own folder, which Dispose
    /// removes.
    /// </summary>
    public class TextParserTests : IDisposable
    {
        /// <summary>
        /// A new GUID keeps folders of separate test runs from colliding.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public TextParserTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            // Recursive delete also removes the files the test wrote.
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Writes text to a file in this test's folder and returns the full path.
        /// </summary>
        private string Write(string name, string text)
        {
            string path = Path.Combine(m_folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void Parse_CsvWithParsedHeaderRow_NamesColumnsAndKeepsQuotedCommas()
        {
            string path = Write("people.csv", "Name,City\nAnn,\"Paris, France\"\nBob,Oslo\n");
            ITextParser parser = TextParserFactory.CreateTextParserFile(path);
            parser.SetHeaderRow(0);
            parser.SetParseHeaderRow(true);

            // The header line becomes the column names, leaving two data rows.
            DataTable dt = parser.Parse(path);

            Assert.Equal("Name", dt.Columns[0].ColumnName);
            Assert.Equal("City", dt.Columns[1].ColumnName);
            Assert.Equal(2, dt.Rows.Count);
            // The comma inside quotes does not split the field, and the quotes stay in the value.
            Assert.Equal("\"Paris, France\"", dt.Rows[0]["City"]);
            Assert.Equal("Bob", dt.Rows[1]["Name"]);
        }

        [Fact]
        public void Parse_TabFileByExtension_RawLinesAndFilter()
        {
            // The .txt extension selects tab-delimited parsing, so the comma in "b,c" stays inside
            // one field.
            string tabPath = Write("data.txt", "a\tb,c\nd\te\n");
            DataTable tab = TextParserFactory.CreateTextParserFile(tabPath).Parse(tabPath);
            Assert.Equal(2, tab.Columns.Count);
            // Without a parsed header, columns are named Column plus a zero-based index.
            Assert.Equal("Column1", tab.Columns[1].ColumnName);
            Assert.Equal("b,c", tab.Rows[0][1]);
            // No file is written here, because the factory decides from the extension alone and
            // returns null for .xml.
            Assert.Null(TextParserFactory.CreateTextParserFile(Path.Combine(m_folder, "data.xml")));

            string rawPath = Write("raw.log", "one, two\n# note\nthree\n");
            // The raw format gives one column holding each whole line, commas and # lines
            // included.
            DataTable raw = TextParserFactory.CreateTextParserFormat("raw").Parse(rawPath);
            Assert.Single(raw.Columns);
            Assert.Equal(new object[] { "one, two", "# note", "three" }, new object[] { raw.Rows[0][0], raw.Rows[1][0], raw.Rows[2][0] });

            // Lines for which the predicate returns true are dropped, so "# note" goes and two
            // rows remain.
            DataTable filtered = TextParserFactory.CreateTextParserFormat("raw").Parse(rawPath, line => line.StartsWith("#"));
            Assert.Equal(2, filtered.Rows.Count);
            Assert.Equal("three", filtered.Rows[1][0]);
        }

        [Fact]
        public void Parse_ErrorsThrowTheirResourceMessages()
        {
            string missing = Path.Combine(m_folder, "missing.csv");
            Exception e = Assert.Throws<Exception>(() => TextParserFactory.CreateTextParserFormat("csv").Parse(missing));
            Assert.Equal("File Does Not Exist: " + missing, e.Message);

            string path = Write("rows.csv", "a,b\nc,d\ne,f,g\n");
            ITextParser parser = TextParserFactory.CreateTextParserFormat("csv");
            // Header parsing is turned on but no header row is set, and Parse rejects that
            // combination.
            parser.SetParseHeaderRow(true);
            e = Assert.Throws<Exception>(() => parser.Parse(path));
            Assert.Equal("Parameter Mismatch Error:  Header Row Was Not Specified in File: " + path, e.Message);

            e = Assert.Throws<Exception>(() => TextParserFactory.CreateTextParserFormat("csv").Parse(path));
            Assert.StartsWith("Unexpected Number of Columns in File: " + path + ".", e.Message);
            Assert.Contains("Expected 2 columns on line 3", e.Message);
        }

        [Fact]
        public void GenerateCSVFile_WritesHeaderThenAppendsRows_AndParsesBack()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Id", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            // The non-ASCII character checks that the written text reads back the same.
            dt.Rows.Add("1", "Zo\u00eb");
            string path = Path.Combine(m_folder, "out.csv");
            ITextParser parser = TextParserFactory.CreateTextParserFormat("csv");
            parser.SetHeaderRow(0);
            parser.SetParseHeaderRow(true);

            // Append false writes the header and then the rows.
            parser.GenerateCSVFile(dt, path, false);
            // Clone copies the columns but not the rows, so the appended table holds only Bob.
            DataTable more = dt.Clone();
            more.Rows.Add("2", "Bob");
            // Append true adds only the rows; the expected lines show no second header.
            parser.GenerateCSVFile(more, path, true);

            Assert.Equal(new[] { "Id,Name", "1,Zo\u00eb", "2,Bob" }, File.ReadAllLines(path));
            // Merging gives a table with both rows to compare with the file as parsed back.
            dt.Merge(more);
            string message;
            Assert.True(DataHelper.CompareDataTables(dt, parser.Parse(path), out message), message);
        }
    }
}
