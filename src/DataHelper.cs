using System;
using System.Linq;
using System.Data;

namespace DRALAREN.Tools
{
    public class DataHelper
    {
        /// <summary>
        /// Test the contents of two data tables and return true to indicate the contents are equal or false to indicate they
        /// are not.  In the false case, a message describing the issue will be returned in the errorMsg parameter.
        /// </summary>
        /// <param name="tableA">Fisrt data table to test</param>
        /// <param name="tableB">Second data table to test</param>
        /// <param name="errorMsg">passes back an error message in the error case.(They are not just different)</param>
        /// <returns>true if the data tables are the same, and false if they are not identical.</returns>
        public static bool CompareDataTables(DataTable tableA, DataTable tableB, out string errorMsg)
        {
            // Tables are compared by position and by string form of each cell, so 1 and "1" count
            // as equal.
            errorMsg = "";
            int numberOfFields = tableA.Columns.Count;
            if (numberOfFields != tableB.Columns.Count)
            {
                // Column names and types are not compared, only their count.
                errorMsg = string.Format("Column counts do not match ({0} vs {1}.", numberOfFields, tableB.Columns.Count);
                return false;
            }

            if (tableA.Rows.Count != tableB.Rows.Count)
            {
                errorMsg = string.Format("Row counts do not match ({0} vs {1}).", tableA.Rows.Count, tableB.Rows.Count);
                return false;
            }

            int rowIndex = 0;
            foreach (DataRow rowA in tableA.Rows)
            {
                DataRow rowB = tableB.Rows[rowIndex];
                for (int columnIndex = 0; columnIndex < numberOfFields; columnIndex++)
                {
                    // Stops at the first mismatch and reports it with 1-based row and column
                    // numbers.
                    if (rowA[columnIndex].ToString() != rowB[columnIndex].ToString())
                    {
                        errorMsg = string.Format("Row {0}, Column {1} does not match.", rowIndex + 1, columnIndex + 1);
                        return false;
                    }
                }
                rowIndex++;
            }
            return true;
        }       
    }
}
