/*
 * Unit tests for the library's static helpers and small classes. They cover table comparison,
 * resource-based error messages, process, path and assembly utilities, regex capture helpers,
 * registry access and SQL literal builders, and two sorting types. Most tests build their input
 * inline and check exact return strings. The process test starts a real sleep process, and the
 * registry test writes keys under the local machine hive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using DRALAREN.Tools.Collections;
using Microsoft.Win32;
using Xunit;

namespace DRALAREN.Tools.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// Builds a table of string columns named c0, c1 and so on. Each row string is split on
        /// commas into one field per column.
        /// </summary>
        private static DataTable Table(int columns, params string[] rows)
        {
            DataTable dt = new DataTable();
            for (int i = 0; i < columns; i++)
            {
                dt.Columns.Add("c" + i, typeof(string));
            }
            foreach (string row in rows)
            {
                dt.Rows.Add(row.Split(','));
            }
            return dt;
        }

        [Fact]
        public void CompareDataTables_EqualTablesAndEachMismatch()
        {
            string message;
            // Identical tables compare equal, and the out message is empty.
            Assert.True(DataHelper.CompareDataTables(Table(2, "a,b", "c,d"), Table(2, "a,b", "c,d"), out message));
            Assert.Equal("", message);
            Assert.False(DataHelper.CompareDataTables(Table(2, "a,b"), Table(3, "a,b,c"), out message));
            // Only the start of the column-count message is checked, here 2 against 3.
            Assert.StartsWith("Column counts do not match (2 vs 3", message);
            Assert.False(DataHelper.CompareDataTables(Table(2, "a,b"), Table(2, "a,b", "c,d"), out message));
            Assert.Equal("Row counts do not match (1 vs 2).", message);
            Assert.False(DataHelper.CompareDataTables(Table(2, "a,b", "c,d"), Table(2, "a,b", "c,x"), out message));
            // The positions in the message are 1-based: the differing cell at row index 1, column
            // index 1 is reported as Row 2, Column 2.
            Assert.Equal("Row 2, Column 2 does not match.", message);
        }

        [Fact]
        public void ErrorHandler_FormatsResourceMessagesAndKeepsTheLastError()
        {
            // Error numbers are looked up in the library's embedded Resources through this
            // manager.
            ErrorHandler handler = new ErrorHandler(new ResourceManager("DRALAREN.Tools.Resources", typeof(TextParser).Assembly));
            handler.SetLastError(3, "Xyz");
            Assert.True(handler.ErrorOccurred());
            // GetLastError formats the text as "number: resource text: argument" and then clears
            // the error, so ErrorOccurred turns false.
            Assert.Equal("3: Unknown FormatType: Xyz", handler.GetLastError());
            Assert.False(handler.ErrorOccurred());

            handler.SetLastError(99);
            // A number with no resource entry gives a fallback text with no number prefix.
            Assert.Equal("Unknown Error Message: Error number 99.", handler.GetLastError());

            // ThrowException records the error as well as throwing it, and
            // GetLastErrorWithoutReset reads that record without clearing it.
            Exception e = Assert.Throws<Exception>(() => handler.ThrowException(1, "a.csv"));
            Assert.Equal("1: File Does Not Exist: a.csv", e.Message);
            Assert.Equal(e.Message, handler.GetLastErrorWithoutReset());

            ErrorHandler noManager = new ErrorHandler(null);
            noManager.SetLastError(1);
            // With a null manager, the message says so and keeps the error number.
            Assert.Equal("Error Handler Manager not initialized.  Error number 1.", noManager.GetLastError());
        }

        [Fact]
        public void Misc_ProcessPathAssemblyAndExceptionHelpers()
        {
            // Starts a real process that would run for 60 seconds, so KillProcesses must end it
            // for HasExited to be true.
            Process sleep = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
            Assert.True(Misc.KillProcesses(new[] { sleep }));
            Assert.True(sleep.HasExited);
            // An empty process array counts as success.
            Assert.True(Misc.KillProcesses(new Process[0]));

            // The path is kept up to and including the last backslash. A bare file name has no
            // directory part and gives an empty string.
            Assert.Equal(@"C:\Tools\bin\", Misc.GetModulePath(@"C:\Tools\bin\app.dll"));
            Assert.Equal("", Misc.GetModulePath("app.dll"));

            Assert.True(Misc.IsValidPathAndFile("/tmp/data.csv"));
            // A valid path needs both a directory and a file name: "data.csv" has no directory,
            // "/tmp/" has no file, and null fails.
            Assert.False(Misc.IsValidPathAndFile("data.csv"));
            Assert.False(Misc.IsValidPathAndFile("/tmp/"));
            Assert.False(Misc.IsValidPathAndFile(null));

            Assembly library = typeof(Misc).Assembly;
            // Reads the named property of the assembly's attribute of type T. An unknown property
            // name gives an empty string, and so does Trademark here.
            Assert.Equal("DRALAREN.Tools", Misc.AssemblyInfo<AssemblyTitleAttribute>(library, "Title"));
            Assert.Equal("", Misc.AssemblyInfo<AssemblyTitleAttribute>(library, "NoSuchProperty"));
            Assert.Equal("", Misc.AssemblyInfo<AssemblyTrademarkAttribute>(library, "Trademark"));

            Exception nested = new Exception("outer", new InvalidOperationException("inner"));
            // Messages are listed outer first, then each inner exception, each followed by CRLF.
            Assert.Equal("outer\r\ninner\r\n", Misc.BuildExceptionMessage(nested, false));
            Assert.Equal("NULL Exception in BuildExceptionMessage", Misc.BuildExceptionMessage(null, false));

            // Only the last extension is removed, and a path with no extension comes back
            // unchanged.
            Assert.Equal("/tmp/a.txt", Misc.RemoveExtension("/tmp/a.txt.txt"));
            Assert.Equal("/tmp/a", Misc.RemoveExtension("/tmp/a"));
        }

        [Fact]
        public void RegExp_CollectsCapturesOverAllMatches()
        {
            // Returns every group capture of every match in order: the first match gives a and 1,
            // the second b and 2. No match gives null.
            Assert.Equal(new List<string> { "a", "1", "b", "2" }, RegExp.RegExParse("a=1;b=2", @"(\w)=(\d)"));
            Assert.Null(RegExp.RegExParse("none", @"(\d)"));

            string s1 = null, s2 = null, s3 = null;
            // The ref overloads fill the strings from groups 1, 2 and so on, in order.
            Assert.True(RegExp.RegExParse("key=42", @"(\w+)=(\d+)", ref s1, ref s2));
            Assert.Equal("key", s1);
            Assert.Equal("42", s2);
            // Here a pattern with two groups and only one ref gives false.
            Assert.False(RegExp.RegExParse("key=42", @"(\w+)=(\d+)", ref s1));
            Assert.True(RegExp.RegExParse("x", @"(x)", ref s1));
            Assert.Equal("x", s1);
            Assert.True(RegExp.RegExParse("1.2.3", @"(\d)\.(\d)\.(\d)", ref s1, ref s2, ref s3));
            Assert.Equal("3", s3);

            // Optional group 1 does not match, and the digit captured by group 2 is returned. When
            // nothing matches, the result is an empty string.
            Assert.Equal("2", RegExp.ParseString("ab2c", @"(x)?(\d)"));
            Assert.Equal("", RegExp.ParseString("abc", @"(\d)"));
        }

        [Fact]
        public void RegistryHelper_SetsAndGetsValuesUnderLocalMachine()
        {
            // The README's test command points Mono's registry at a fresh temporary folder.
            Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")));
            // Seeds a string value and a DWord value so the helper calls below have known
            // originals.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\DRALAREN.Tests"))
            {
                key.SetValue("Name", "old");
                key.SetValue("Count", 7, RegistryValueKind.DWord);
            }

            string original;
            // SetStringValue returns the replaced value through original before writing the new
            // one.
            Assert.True(RegistryHelper.SetStringValue(@"SOFTWARE\DRALAREN.Tests", "Name", "new", out original));
            Assert.Equal("old", original);
            Assert.Equal("new", RegistryHelper.GetStringValue(@"SOFTWARE\DRALAREN.Tests", "Name"));
            int count = 0;
            Assert.True(RegistryHelper.GetValue(@"SOFTWARE\DRALAREN.Tests", "Count", ref count));
            Assert.Equal(7, count);

            // A missing key makes both setter and getter fail: false from the setter and null from
            // the getter.
            Assert.False(RegistryHelper.SetStringValue(@"SOFTWARE\DRALAREN.Missing", "Name", "x", out original));
            Assert.Null(RegistryHelper.GetStringValue(@"SOFTWARE\DRALAREN.Missing", "Name"));
            Assert.False(RegistryHelper.GetValue(@"SOFTWARE\DRALAREN.Missing", "Count", ref count));
            Assert.False(RegistryHelper.GetValue(@"SOFTWARE\DRALAREN.Tests", "NoValue", ref count));
            // A failed GetValue leaves the ref argument untouched, so count is still 7.
            Assert.Equal(7, count);
        }

        [Fact]
        public void SQLHelper_BuildsLiterals()
        {
            // The value is wrapped as N'...' with each single quote doubled, so O'Neil becomes
            // N'O''Neil'.
            Assert.Equal("N'O''Neil'", SQLHelper.SQLParam("O'Neil"));
            // Month comes before day: January 2 is written 01/02, with 24-hour time and
            // surrounding quotes.
            Assert.Equal("'01/02/2024 13:04:05'", SQLHelper.SQLDate(new DateTime(2024, 1, 2, 13, 4, 5)));
            Assert.Equal("NULL", SQLHelper.SQLDateNull(""));
            // A key of -1 is written as SQL NULL, and other keys as plain digits.
            Assert.Equal("NULL", SQLHelper.SQLFKey(-1));
            Assert.Equal("12", SQLHelper.SQLFKey(12));
        }

        public class Item
        {
            public string Name { get; set; }
            public int Rank { get; set; }
        }

        /// <summary>
        /// Sorts three items added in the order b, c, a with the given comparer and joins their
        /// names.
        /// </summary>
        private static string Names(IComparer comparer)
        {
            ArrayList items = new ArrayList { new Item { Name = "b", Rank = 2 }, new Item { Name = "c", Rank = 3 }, new Item { Name = "a", Rank = 1 } };
            items.Sort(comparer);
            string names = "";
            foreach (Item item in items)
            {
                names += item.Name;
            }
            return names;
        }

        [Fact]
        public void ObjectIComparePropertyComparer_SortsByNamedProperty()
        {
            Assert.Equal("abc", Names(new ObjectIComparePropertyComparer<Item, int>("Rank", ListSortDirection.Ascending)));
            Assert.Equal("cba", Names(new ObjectIComparePropertyComparer<Item, string>("Name", ListSortDirection.Descending)));
            // With an unknown property name, the test expects the insertion order bca to remain.
            Assert.Equal("bca", Names(new ObjectIComparePropertyComparer<Item, int>("Missing", ListSortDirection.Ascending)));
        }

        [Fact]
        public void SortableObservableCollection_SortsWithOneReset()
        {
            SortableObservableCollection<int> collection = new SortableObservableCollection<int> { 3, 1, 2 };
            List<NotifyCollectionChangedAction> events = new List<NotifyCollectionChangedAction>();
            // Records each change action so the test can count the notifications Sort raises.
            collection.CollectionChanged += (sender, e) => events.Add(e.Action);

            collection.Sort(Comparer<int>.Default);

            Assert.Equal(new[] { 1, 2, 3 }, collection);
            // Sorting reorders the items and raises exactly one Reset notification.
            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(events));
        }
    }
}
