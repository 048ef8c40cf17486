/*
 * Turns a T into an XML string and reads a T back from an XML file, both through an XmlSerializer
 * for typeof(T).
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

public class GenericSerializer<T>
{
    /// <summary>
    /// The XML of value; written through Utf8StringWriter, so it declares UTF-8.
    /// </summary>
    public static string SerializeToString(T value)
    {
        // A new serializer on each call; XmlSerializer needs T to be public with a parameterless
        // constructor.
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (Utf8StringWriter writer = new Utf8StringWriter(new StringBuilder()))
        {
            serializer.Serialize(writer, value);
            return writer.ToString();
        }
    }

    public static T DeserializeFromFile(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (FileStream stream = File.OpenRead(path))
        {
            // XML that does not match T makes Deserialize throw; the using closes the stream
            // either way.
            return (T)serializer.Deserialize(stream);
        }
    }
}
