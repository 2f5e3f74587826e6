/*
 * Computes and checks a certificate hash over a kcd stream. The hash covers a UTF-8 prefix built
 * from change number, timestamp and file name, followed by every byte of the stream, so altering
 * any of those values or the file content changes the hash. Computing fills a new certificate
 * first so CalculateHash can read its fields. Verifying validates the loaded certificate and
 * compares the recomputed Base64 hash with the stored one.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using KcdCert.Dto;
using KcdCert.Exceptions;
using KcdCert.Providers;

namespace KcdCert.Managers
{
    /// <summary>
    /// KcdCertManager for calculating certificate for given KCD string & time
    /// </summary>
    public class KcdCertManager : IKcdCertManager
    {
        private readonly IDateTimeProvider _dateTimeGenerator;
        private const string HashAlgorithmName = "SHA256";

        private readonly HashAlgorithm _hashAlgorithm;

        public const string Comment = "Ten plik jest potwierdzeniem, że rysunek do modyfikacji został skontrolowany i nie ma błędów";


        /// <summary>
        /// Manager can provide datetime for kcd (Now() is default implementation)
        /// </summary>
        /// <param name="dateTimeGenerator"></param>
        /// <param name="hashAlgorithm">default is SHA256</param>
        public KcdCertManager(IDateTimeProvider dateTimeGenerator, string hashAlgorithm = HashAlgorithmName)
        {
            _dateTimeGenerator = dateTimeGenerator;
            // Created once from the algorithm name and reused for every hash this manager
            // computes.
            _hashAlgorithm = HashAlgorithm.Create(hashAlgorithm);
        }

        public CertContentDto ComputeKcdCertForStream(string kcdFileName, Stream kcdInputStream, string changeNumber)
        {
            var result = new CertContentDto
            {
                ChangeNumber = changeNumber,
                Timestamp = _dateTimeGenerator.Now(),
                KcdFileName = kcdFileName
            };
            result.Hash = CalculateHash(kcdInputStream, result);

            return result;
        }

        public string CalculateHash(Stream kcdInputStream, CertContentDto dto)
        {
            // The stream is rewound because it must be hashed from its start, so it has to be
            // seekable.
            kcdInputStream.Position = 0;
            using (var memoryStream = new MemoryStream())
            {
                // The sortable format keeps only whole seconds, so for change number 7 and file
                // a.kcd the prefix is 7.<timestamp>.a.kcd, and sub-second differences in Timestamp
                // do not affect the hash.
                var infoBytes = Encoding.UTF8.GetBytes(
                    $"{dto.ChangeNumber}.{dto.Timestamp:s}.{dto.KcdFileName}");
                memoryStream.Write(infoBytes, 0, infoBytes.Length);
                kcdInputStream.Position = 0;
                kcdInputStream.CopyTo(memoryStream);
                // Rewound so ComputeHash reads the prefix and the content from the beginning.
                memoryStream.Position = 0;

                return Convert.ToBase64String(_hashAlgorithm.ComputeHash(memoryStream));
            }
        }

        public void VerifyKcdCertForStream(Stream kcdInputStream, CertContentDto certContent)
        {
            ValidateCertContent(certContent);

            kcdInputStream.Position = 0;
            var calculatedHash = CalculateHash(kcdInputStream, certContent);
            if (calculatedHash != certContent.Hash) 
                throw new KcdCertIncompatibleHashException();
        }

        public void ValidateCertContent(CertContentDto certContent)
        {
            if (certContent == null)
            {
                throw new KcdCertInvalidContentException("plik certyfikatu jest pusty");
            }

            if (string.IsNullOrEmpty(certContent.Hash))
            {
                throw new ArgumentOutOfRangeException("Hash");
            }

            // Deserialization starts from the constructor's version, so zero appears only when the
            // file states it explicitly.
            if (certContent.Version == default(decimal))
            {
                throw new ArgumentOutOfRangeException("Version");
            }

            if (string.IsNullOrEmpty(certContent.ChangeNumber))
            {
                throw new ArgumentOutOfRangeException("ChangeNumber");
            }
        }
    }
}
