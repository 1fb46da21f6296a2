/*
 * Holds one shared DoViewFiles flag and offers file and document display calls; the shorter
 * overloads forward to the full ones, passing that flag as doShow.
 */
using System.Windows.Forms;

namespace DRALAREN.Tools
{
    public class FileDebugger
    {
        public static bool DoViewFiles { get; set; }
        public static void ShowFile(string docFileName, bool doShow) { }

        public static void ShowFile(string docFileName)
        {
            ShowFile(docFileName, DoViewFiles);
        }

        public static void ShowDoc(string docBaseFileName, string doc, bool doShow) { }

        public static void ShowDoc(string docBaseFileName, string doc)
        {
            ShowDoc(docBaseFileName, doc, DoViewFiles);
        }
    }
}
