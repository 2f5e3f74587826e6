/*
 * User-facing exception for an unreadable or empty certificate file; the given detail is appended
 * to the fixed message.
 */
using Perun.Common.ServiceModel.Exceptions;

namespace KcdCert.Exceptions
{
    public class KcdCertInvalidContentException : PerunException, IPerunUserException
    {
        public KcdCertInvalidContentException(string message) : base($"Plik z certyfikatem kcd ma niepoprawną strukturę: {message}")
        {
        }

        public string UserMessage => Message;
    }
}
