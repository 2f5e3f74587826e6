/*
 * Reads and writes certificate XML through one shared XmlSerializer for the certificate type.
 * Reading goes from file name to FileStream to an XmlReader that refuses DTDs and resolves no
 * external entities. Writing goes through an indented UTF-8 text writer.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using KcdCert.Dto;

namespace KcdCert.Extensions
{
    public static class CertContentDtoExtensions
    {
        private static XmlSerializer _xmlSerializer = new XmlSerializer(typeof(CertContentDto));

        public static CertContentDto DeserializeFromStream(this Stream xmlStream)
        {
            var settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };
            using (var reader = XmlReader.Create(xmlStream, settings))
            {
                // XmlSerializer reports malformed XML, including a prohibited DTD, as
                // InvalidOperationException, which callers turn into an invalid-content error.
                return (CertContentDto) _xmlSerializer.Deserialize(reader);
            }
        }

        public static CertContentDto DeserializeFromFile(this string xmlFileName)
        {
            // An empty name is rejected with ArgumentNullException, the same as null.
            if (string.IsNullOrEmpty(xmlFileName)) throw new ArgumentNullException(nameof(xmlFileName));
            using (var fs = new FileStream(xmlFileName, FileMode.Open, FileAccess.Read))
            {
                return fs.DeserializeFromStream();
            }
        }

        public static void SerializeToFile(this CertContentDto certContent, string xmlFileName)
        {
            if (string.IsNullOrEmpty(xmlFileName)) throw new ArgumentNullException(nameof(xmlFileName));
            // The writer creates the file, replacing any existing one.
            using (XmlTextWriter textWriter = new XmlTextWriter(xmlFileName, Encoding.UTF8))
            {
                textWriter.Formatting = Formatting.Indented;
                textWriter.Indentation = 2;
                using (XmlWriter w = XmlWriter.Create(textWriter))
                    _xmlSerializer.Serialize(w, certContent);
            }
        }
    }
}
