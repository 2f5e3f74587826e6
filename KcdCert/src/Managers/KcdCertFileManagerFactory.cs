/*
 * Builds a file manager wired to a SHA256 certificate manager that uses the current local time.
 */
using KcdCert.Providers;

namespace KcdCert.Managers
{
    public class KcdCertFileManagerFactory
    {
        public static IKcdCertFileManager CreateIKcdCertFileManager()
        {
            return new KcdCertFileManager(new KcdCertManager(new DateTimeProvider()));
        }
    }
}
