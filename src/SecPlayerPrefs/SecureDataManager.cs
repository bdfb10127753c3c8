/*
 * Stores one object of type T as XML under a single SecurePlayerPrefs key. The constructor loads
 * the object once, giving a new T when the key is absent. Get returns that loaded instance. Save
 * serializes whatever object it is passed and writes it immediately, without replacing the cached
 * instance. So changes to the object from Get persist only once it is passed to Save.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SecPlayerPrefs
{
    public class SecureDataManager<T> where T : new()
    {
        private T stats;
        private string key;

        public SecureDataManager(string filename)
        {
            key = filename;
            stats = Load();
        }

        public T Get()
        {
            return stats;
        }
        
        private T Load()
        {
            // With no stored key, the result is a fresh T holding its default values.
            if (!SecurePlayerPrefs.HasKey(key))
                return new T();
            var gameProgress = SecurePlayerPrefs.GetString(key);
            var result = DeserializeObject(gameProgress);
            return result;
        }

        public void Save(T stats)
        {
            var xmlString = SerializeObject(stats);
            SecurePlayerPrefs.SetString(key, xmlString);
            SecurePlayerPrefs.Save();
        }
        
        private string SerializeObject(T pObject)
        {
            string XmlizedString = null;
            MemoryStream memoryStream = new MemoryStream();
            XmlSerializer xs = new XmlSerializer(typeof(T));
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

            xs.Serialize(xmlTextWriter, pObject);
            memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
            XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
            return XmlizedString;
        }

        private T DeserializeObject(string pXmlizedString)
        {
            XmlSerializer xs = new XmlSerializer(typeof(T));
            MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
            // DTD processing is ignored and the resolver is null, so the stored XML cannot pull in
            // external entities or documents.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var xmlReader = XmlReader.Create(memoryStream, settings))
            {
                return (T)xs.Deserialize(xmlReader);
            }
        }

        private static string UTF8ByteArrayToString(byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return constructedString;
        }

        private static byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }
    }
}
