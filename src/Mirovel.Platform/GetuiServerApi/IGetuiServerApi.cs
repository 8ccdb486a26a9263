/*
 * Contract for alias-targeted pushes, batch draining of queued notices, and binding client IDs to
 * aliases.
 */
namespace Mirovel.Common
{
    public interface IGetuiServerApi
    {


        void PushMessage_all_alias(string title, string content, string payload, string alias);
        void PushMessageTask();
        void BindAlias(string alias, string clientId);
    }
}
