/*
 * Keeps, in process memory, one FIFO queue of wrapped strings per key. Push creates a key's queue
 * on first use and appends to it; Pop removes values from the front.
 */
using System.Collections.Generic;

namespace Mirovel.Common
{
    /// <summary>
    /// 内存键值存储，每个 key 一个队列
    /// </summary>
    public class MemoryKvStore : IKvStore
    {
        Dictionary<string, Queue<KvValue>> queues = new Dictionary<string, Queue<KvValue>>();

        public IEnumerable<KvValue> Pop(string key, int count)
        {
            List<KvValue> values = new List<KvValue>();
            Queue<KvValue> queue;
            // An unknown key yields an empty list, never null.
            if (queues.TryGetValue(key, out queue))
            {
                // Stops at count or at an empty queue: after pushing a, b, c, Pop(key, 2) gives a,
                // b and the next call gives c; a count of 0 or less gives nothing.
                while (values.Count < count && queue.Count > 0)
                    values.Add(queue.Dequeue());
            }
            return values;
        }

        public void Push(string key, string value)
        {
            Queue<KvValue> queue;
            if (!queues.TryGetValue(key, out queue))
            {
                queue = new Queue<KvValue>();
                queues[key] = queue;
            }
            queue.Enqueue(new KvValue(value));
        }
    }
}
