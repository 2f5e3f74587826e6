using System;

namespace KcdCert.Providers
{
    /// <summary>
    /// determines datetime for kcd in IKcdCertManager
    /// </summary>
    public interface IDateTimeProvider
    {
        /// <summary>
        /// Substitute a fixed time to make computed hashes reproducible.
        /// </summary>
        DateTime Now();
    }
}
