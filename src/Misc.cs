using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace DRALAREN.Tools
{
    public class Misc
    {
        /// <summary>
        /// Returns true when there is nothing to kill; otherwise false if any process does not exit
        /// within 5000 ms of Kill.
        /// </summary>
        public static bool KillProcesses(Process[] processes)
        {
            if ((processes == null) || (processes.Length == 0))
            {
                return true;
            }

            bool results = true;
            foreach (Process process in processes)
            {
                Trace.WriteLine("MiscTools.KillProcesses - " + process.ProcessName);
                process.Kill();
                if (!process.WaitForExit(5000))
                {
                    Trace.WriteLine("MiscTools.KillProcesses FAILED - " + process.ProcessName);
                    results = false;
                }
            }
            return results;
        }

        public static string GetModulePath(string strModuleName)
        {
            // Returns everything up to and including the last backslash, or an empty string when
            // there is none.
            return RegExp.ParseString(strModuleName, @"(.*\\).*$");
        }

        public static bool IsValidPathAndFile(string fileName)
        {
            bool results = true;
            try
            {
                // A bare file name without a directory part counts as invalid; null input or
                // invalid path characters throw and are treated as invalid.
                if (string.IsNullOrEmpty(Path.GetDirectoryName(fileName).Trim()))
                {
                    results = false;
                }
                if (string.IsNullOrEmpty(Path.GetFileName(fileName).Trim()))
                {
                    results = false;
                }
            }
            catch
            {
                results = false;
            }
            return results;
        }

        /// <summary>
        /// Return the assembly value defined by the propertyName and the Attribute 
        /// type T (example: AssemblyVersionAttribute).
        /// Return an empty string if the value can not be determined.
        /// </summary>
        /// <typeparam name="T">Assembly Attribute Type (AssemblyDescriptionAttribute)</typeparam>
        /// <param name="propertyName">Name of property to go after</param>
        /// <returns>empty string if attribute value was not found</returns>
        public static string AssemblyInfo<T>(Assembly assembly, string propertyName)
        {
            object[] attributes = assembly.GetCustomAttributes(typeof(T), false);
            if (attributes.Length == 0)
            {
                return (string.Empty);
            }

            PropertyInfo prop = attributes[0].GetType().GetProperty(propertyName);
            if (prop == null)
            {
                return (string.Empty);
            }
            // Only the first matching attribute is read; the property must be a string or the cast
            // throws.
            return (string)(prop.GetValue(attributes[0], null));
        }



        /// <summary>
        /// Build a string which represents the exception message(s)  and (if includDetails  == true) - stack trace.
        /// The exception arg can include a recursive set of exceptions.
        /// </summary>
        /// <param name="exc">The Exception to be logged</param>
        /// <param name="includeDetails">if true, log the trace as well as the message.</param>
        /// <returns></returns>
        public static string BuildExceptionMessage(Exception exc, bool includeDetails)
        {
            try
            {
                string exceptionString = string.Empty;
                Exception exception = exc;
                // Walks the whole inner-exception chain, outermost first, one message per line.
                while (exception != null)
                {
                    exceptionString += exception.Message + "\r\n";
                    if (includeDetails)
                    {
                        exceptionString += exception.StackTrace + "\r\n";
                    }
                    exception = exception.InnerException;
                }
                if (string.IsNullOrEmpty(exceptionString))
                {
                    return ("NULL Exception in BuildExceptionMessage");
                }
                return exceptionString;
            }
            catch
            {
            }
            return (string.Empty);
        }

        /// <summary>
        /// Removes the extension from the end of the path.
        /// </summary>
        /// <param name="path">The path of the file.</param>
        /// <returns>string</returns>
        public static string RemoveExtension(string path)
        {

            string fileExt = Path.GetExtension(path);
            if (string.IsNullOrEmpty(fileExt))
            {
                return path;
            }
            // The last occurrence is removed, so "a.txt.txt" becomes "a.txt".
            int pos = path.LastIndexOf(fileExt);
            if (pos < 0)
            {
                return path;
            }

            return path.Remove(pos);
        }
    }
}
