using System.IO;
using KcdCert.Dto;

namespace KcdCert.Managers
{
    /// <summary>
    /// KcdCertManager for calculating certificate for given KCD string & time
    /// </summary>
    public interface IKcdCertManager
    {
        /// <summary>
        /// Compute stamps the certificate with the provider's time; Verify throws on mismatch.
        /// </summary>
        CertContentDto ComputeKcdCertForStream(string kcdFileName, Stream kcdInputStream, string changeNumber);
        void VerifyKcdCertForStream(Stream kcdInputStream, CertContentDto certContent);
    }
}
