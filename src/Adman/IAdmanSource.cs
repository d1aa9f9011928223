/*
 * Describes an ad source that takes a request and answers through its failure or success event.
 */
namespace Adman
{
    public interface IAdmanSource
    {
        event OnErrorDelegate OnFail;

        event OnSuccessDelegate OnSuccess;

        void Request(AdmanId id, UserId userId, string preview);
    }
}
