// Stand-in for the maker's Perun.Common library (no registry serves it): only what KcdCert calls.
using System;

namespace Perun.Common.ServiceModel.Exceptions
{
    public class PerunException : Exception
    {
        public PerunException(string message) : base(message)
        {
        }
    }
}
