/*
 * Scheduled task that, on each run, drains one batch of queued notices through IGetuiServerApi.
 */
using Mirovel.Tasks;

namespace Mirovel.Common
{
    public class GetuiServerTask : ITask
    {
        /// <summary>
        /// 定时推送个推消息中的通知
        /// </summary>
        public void Execute(TaskDetail taskDetail)
        {
            DIContainer.Resolve<IGetuiServerApi>().PushMessageTask();
        }
    }
}
