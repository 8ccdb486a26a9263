/*
 * Registers an in-memory store and the Getui API, reads stdin lines as alias bindings or queued
 * notices, then runs the push task once.
 */
using System;
using Mirovel.Tasks;

namespace Mirovel.Common
{
    public class Program
    {
        /// <summary>
        /// 启动：注册服务，读入绑定与通知，最后执行一次定时推送
        /// </summary>
        public static void Main(string[] args)
        {
            IKvStore kvStore = new MemoryKvStore();
            // Both are registered under their interface types, the only keys Resolve can find them
            // by.
            DIContainer.Register<IKvStore>(kvStore);
            IGetuiServerApi getuiServerApi = new GetuiServerApi();
            DIContainer.Register<IGetuiServerApi>(getuiServerApi);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] parts = line.Split(' ');
                // Only a three-word line starting with bind, such as "bind 42 cid-abc", binds;
                // every other line, invalid JSON included, is queued.
                if (parts.Length == 3 && parts[0] == "bind")
                    getuiServerApi.BindAlias(parts[1], parts[2]);
                else
                    kvStore.Push(KvKeys.Instance().GetuiNotice(), line);
            }

            new GetuiServerTask().Execute(new TaskDetail());
        }
    }
}
