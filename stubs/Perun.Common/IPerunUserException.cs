// Stand-in for the maker's Perun.Common library (no registry serves it): only what KcdCert calls.
namespace Perun.Common.ServiceModel.Exceptions
{
    public interface IPerunUserException
    {
        string UserMessage { get; }
    }
}
