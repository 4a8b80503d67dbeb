/*
 * Round-trips objects through XML strings with XmlSerializer.
 */
using System.IO;
using System.Xml.Serialization;

namespace Quavilor.Shared.Apps.Tools
{
    public static class ObjectSerializers
    {
        public static void WriteToString(ref string target, object obj)
        {
            // This uses the runtime type, so a derived object is written as itself; a null obj
            // throws here, before target is assigned.
            var serializer = new XmlSerializer(obj.GetType());
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, obj);
                target = writer.ToString();
            }
        }

        public static T ReadFromString<T>(string source)
        {
            // The XML root must match T, otherwise Deserialize throws InvalidOperationException.
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(source))
            {
                return (T)serializer.Deserialize(reader)!;
            }
        }
    }
}
