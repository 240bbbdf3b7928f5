// Stand-in for the host program's common library (PelteTor.Common), which the host hands to the
// plug-in and which is not here. It holds only the members the plug-in calls.
using System;
using System.IO;
using System.Xml.Serialization;

namespace PelteTor.Common
{
    public static class mConfig
    {
        /// <summary>
        /// The folder of the running program, under which CPlugins/ lies.
        /// </summary>
        public static string GetRootPath()
        {
            return AppContext.BaseDirectory;
        }

        /// <summary>
        /// Reads an object written by XmlWrite; the plug-in passes the flag false, the only form
        /// this stand-in has.
        /// </summary>
        public static T XmlRead<T>(string path, bool flag)
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void XmlWrite<T>(string path, T obj)
        {
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, obj);
            }
        }
    }

    public static class AConvert
    {
        /// <summary>
        /// Reads back a number written by double.ToString(), in the same culture.
        /// </summary>
        public static double ToDouble(string value)
        {
            return double.Parse(value);
        }
    }
}
