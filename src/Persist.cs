/*
 * Converts objects to and from XML with XmlSerializer, through either a file or a string. In both
 * public methods the obj argument picks the direction: a non-null obj is written out, and a null
 * obj means the file or string is read back into a new instance of objType. The nested writer lets
 * the string path leave out the XML declaration.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

namespace DRALAREN.Tools
{
    public class Persist
    {
        static public object SerializeObjectFile(string strFilename, object obj, Type objType)
        {
            // An empty name returns null before any stream is opened, for reads and writes alike.
            if (strFilename.Length == 0)
                return null;

            // Serialize/deserialize to/from the specified file
            FileStream fs = null;
            try
            {
                // Create XmlSerializer
                XmlSerializer serializer = new XmlSerializer(objType);

                // Open strFilename for reading or writing
                bool bWrite = (obj != null);
                // FileMode.Create overwrites an existing file when writing, while Open requires
                // the file to exist when reading.
                fs = new FileStream(
                    strFilename, 
                    bWrite ? FileMode.Create : FileMode.Open, 
                    bWrite ? FileAccess.Write : FileAccess.Read);

                // Serialize Object
                if (bWrite)
                {
                    serializer.Serialize(fs, obj);
                    return (null);
                }
                return (serializer.Deserialize(fs));
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs both on success and when the exception is rethrown, so the file handle is
                // released either way.
                if (fs != null)
                    fs.Close();
            }
        }

        #region Nested Classes

        private class XmlTextWriterEx : XmlTextWriter
        {
            private bool m_bUseXmlDecl = false;
            public XmlTextWriterEx(TextWriter w, bool bUseXmlDecl) : base(w) 
            {
                m_bUseXmlDecl = bUseXmlDecl;
            }
            public XmlTextWriterEx(Stream w, Encoding encoding, bool bUseXmlDecl) 
                : base(w, encoding)
            {
                m_bUseXmlDecl = bUseXmlDecl;
            }
            public XmlTextWriterEx(string filename, Encoding encoding, bool bUseXmlDecl)
                : base(filename, encoding)
            {
                m_bUseXmlDecl = bUseXmlDecl;
            }
            // Write <?xml ...?> only when bUseXmlDecl was true
            public override void WriteStartDocument()
            {
                if (m_bUseXmlDecl)
                {
                    base.WriteStartDocument();
                }
            }
        }

        #endregion

        static public object SerializeObjectString(string strXML, object obj, Type objType, bool bUseXmlDecl)
        {
            // Create XmlSerializer
            XmlSerializer serializer = new XmlSerializer(objType);

            // Serialize/deserialize to/from strXML
            if (obj != null)
            {
                // Serialize Object
                StringWriter sw = new StringWriter();
                // strXML is ignored on this branch; the writer is closed first so its buffered
                // output reaches the StringWriter before ToString reads it.
                XmlTextWriterEx writer = new XmlTextWriterEx(sw, bUseXmlDecl);
                serializer.Serialize(writer, obj);
                writer.Close();
                sw.Close();
                return (sw.ToString());
            }
            // Deserialize string to Object
            else
            {
                // Deserializes strXML as objType and returns it as object, so the caller must cast
                // it.
                StringReader sr = new StringReader(strXML);
                object obj2 = serializer.Deserialize(sr);
                sr.Close();
                return (obj2);
            }
        }
    }
}
