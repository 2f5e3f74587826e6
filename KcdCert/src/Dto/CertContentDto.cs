/*
 * Holds the certificate contents written to and read from the XML certificate file, with Polish
 * element and attribute names fixed by the Xml attributes. The constructor sets the current format
 * version and the fixed information text, so both are kept after deserialization when the file
 * leaves them out. Equality and hashing compare version, change number, file name, timestamp and
 * hash, and ignore the information text.
 */
using System;
using System.Xml.Serialization;

namespace KcdCert.Dto
{
    [XmlRoot("CertyfikatPoprawnosciPlikuDoModyfikacji")]
    public class CertContentDto : IEquatable<CertContentDto>
    {
        public const string InformationString = "Ten plik jest potwierdzeniem, że rysunek do modyfikacji został skontrolowany i nie ma błędów";

        [XmlAttribute("Wersja")]
        public decimal Version { get; set; }

        /// <summary>
        /// Czas utworzenia certyfikatu
        /// </summary>
        [XmlElement("DataWystawienia")]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Nazwa pliku, dla którego jest generowany certyfikat
        /// </summary>
        [XmlElement("NazwaPlikuKcd")]
        public string KcdFileName { get; set; }

        /// <summary>
        /// Obecny maksymalny numer zmiany w pliku kcd na rysunku
        /// </summary>
        [XmlElement("NumerZmiany")]
        public string ChangeNumber { get; set; }
        /// <summary>
        /// Slad pliku kcd
        /// </summary>
        [XmlElement("Pieczec")]
        public string Hash { get; set; }

        /// <summary>
        /// Informacja dla modelarza
        /// </summary>
        [XmlElement("Informacja")]
        public string Information { get; set; }

        /// <summary>
        /// Written to the Wersja attribute of each new certificate; it is not part of the computed
        /// hash, so changing it does not invalidate existing certificates.
        /// </summary>
        public const decimal CertContentDtoVersion = 92.1M;

        public CertContentDto()
        {
            Version = CertContentDtoVersion;
            Information = InformationString;
        }
        

        public bool Equals(CertContentDto other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Version == other.Version && string.Equals(ChangeNumber, other.ChangeNumber) &&
                   string.Equals(KcdFileName, other.KcdFileName) && Timestamp == other.Timestamp && string.Equals(Hash, other.Hash);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 and XOR combination wrap on overflow instead of
            // throwing; null strings contribute 0.
            unchecked
            {
                var hashCode = Version.GetHashCode();
                hashCode = (hashCode * 397) ^ (ChangeNumber != null ? ChangeNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Hash != null ? Hash.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Timestamp.GetHashCode();
                hashCode = (hashCode * 397) ^ (KcdFileName != null ? KcdFileName.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
