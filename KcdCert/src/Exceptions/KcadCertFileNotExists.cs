/*
 * User-facing exception raised when the certificate file expected next to the kcd file is absent.
 */
using Perun.Common.ServiceModel.Exceptions;

namespace KcdCert.Exceptions
{
    public class KcadCertFileNotExists : PerunException, IPerunUserException
    {
        public KcadCertFileNotExists() : base("Plik z cetyfikatem nie istnieje")
        {
        }

        public string UserMessage => Message;
    }
}
