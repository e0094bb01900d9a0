/*
 * Saves an object to an XML file with XmlSerializer and reads one back, loading the file into an
 * XmlDocument and deserializing from its root element.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace CommonLib.Serialize
{
    static class SerializeHelper
    {
        public static void Serialize<T>(string path, T data)
        {
            XmlSerializer xser = new XmlSerializer(typeof(T));
            // FileMode.Create overwrites an existing file.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                xser.Serialize(fs, data);
                fs.Close();
            }
        }

        public static T DeSerialize<T>(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException();

            XmlSerializer xser = new XmlSerializer(typeof(T));
            XmlDocument xdoc = new XmlDocument();
            // Without a resolver, external DTDs and entities named in the file are not fetched.
            xdoc.XmlResolver = null;
            xdoc.PreserveWhitespace = true;
            xdoc.Load(path);
            XmlNodeReader xreader = new XmlNodeReader(xdoc.DocumentElement);
            return (T)xser.Deserialize(xreader);
        }

    }
}
