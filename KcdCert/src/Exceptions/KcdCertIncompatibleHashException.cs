/*
 * User-facing exception raised when the hash recomputed from the kcd file differs from the hash
 * stored in its certificate.
 */
using Perun.Common.ServiceModel.Exceptions;

namespace KcdCert.Exceptions
{
    public class KcdCertIncompatibleHashException : PerunException, IPerunUserException
    {
        public KcdCertIncompatibleHashException() : base("Niezgodna wartość hash dla pliku kcd z zapisaną w pliku cert")
        {
        }

        public string UserMessage => Message;
    }
}
