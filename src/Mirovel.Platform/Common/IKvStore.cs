using System.Collections.Generic;

namespace Mirovel.Common
{
    /// <summary>
    /// Each key is a first-in, first-out queue, and Pop removes what it returns.
    /// </summary>
    public interface IKvStore
    {
        /// <summary>
        /// 取出并返回 key 下最早的至多 count 个值
        /// </summary>
        IEnumerable<KvValue> Pop(string key, int count);

        /// <summary>
        /// 把值排到 key 的队尾
        /// </summary>
        void Push(string key, string value);
    }
}
