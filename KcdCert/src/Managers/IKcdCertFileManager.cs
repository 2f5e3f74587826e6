/*
 * File-level operations: write a certificate beside a kcd file, or check a kcd file against its
 * certificate.
 */
namespace KcdCert.Managers
{
    public interface IKcdCertFileManager
    {
        void ComputeKcdCertForFileAndWriteCertFile(string kcdFileName, string changeNumber);
        void VerifyKcdCertForFileTurboEWID(string kcdFileName, string changeNumber);
        void VerifyKcdCertForFileInterMAP(string kcdFileName);
    }
}
