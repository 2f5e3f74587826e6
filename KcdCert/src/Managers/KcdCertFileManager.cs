/*
 * Works on file paths and hands hashing to the injected certificate manager. Computing opens the
 * kcd file, puts only its bare file name into the certificate, and saves the result beside it.
 * Verifying loads that certificate, optionally overrides its change number, and recomputes the
 * hash over the kcd file.
 */
using System;
using System.IO;
using KcdCert.Exceptions;
using KcdCert.Extensions;

namespace KcdCert.Managers
{
    public class KcdCertFileManager : IKcdCertFileManager
    {
        private readonly IKcdCertManager _kcdCertManager;

        public KcdCertFileManager(IKcdCertManager kcdCertManager)
        {
            _kcdCertManager = kcdCertManager;
        }

        public void ComputeKcdCertForFileAndWriteCertFile(string kcdFileName, string changeNumber)
        {
            using (Stream kcdStreamInput = new FileStream(kcdFileName, FileMode.Open, FileAccess.Read))
            {
                var fileName = Path.GetFileName(kcdFileName);
                var kcdCert = _kcdCertManager.ComputeKcdCertForStream(fileName, kcdStreamInput, changeNumber);
                kcdCert.SerializeToFile(PrepareCertFileName(kcdFileName));
            }
        }

        public string PrepareCertFileName(string kcdFileName)
        {
            // For example, d/a.kcd pairs with d/a.kcd.cert.
            return $"{kcdFileName}.cert";
        }

        public void VerifyKcdCertForFileTurboEWID(string kcdFileName, string changeNumber)
        {
            var certFileName = PrepareCertFileName(kcdFileName);
            if (!File.Exists(certFileName))
            {
                throw new KcadCertFileNotExists();
            }

            try
            {
                var kcdCert = certFileName.DeserializeFromFile();
                // A supplied change number replaces the stored one, so verification passes only if
                // it matches the number used when the certificate was computed.
                if (!string.IsNullOrEmpty(changeNumber))
                    kcdCert.ChangeNumber = changeNumber;
                using (Stream kcdStreamInput = new FileStream(kcdFileName, FileMode.Open, FileAccess.Read))
                {
                    _kcdCertManager.VerifyKcdCertForStream(kcdStreamInput, kcdCert);
                }
            }
            catch (InvalidOperationException invalidOperationException)
            {
                throw new KcdCertInvalidContentException(invalidOperationException.Message);
            }
        }

        public void VerifyKcdCertForFileInterMAP(string kcdFileName)
        {
            // Passing null keeps the change number stored in the certificate.
            VerifyKcdCertForFileTurboEWID(kcdFileName, null);
        }
    }
}
