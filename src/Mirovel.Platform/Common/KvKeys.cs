/*
 * Supplies, through one shared instance, the store key under which Program queues incoming notice
 * lines.
 */
namespace Mirovel.Common
{
    public class KvKeys
    {
        static KvKeys instance = new KvKeys();

        public static KvKeys Instance()
        {
            return instance;
        }

        /// <summary>
        /// 等待个推推送的通知
        /// </summary>
        public string GetuiNotice()
        {
            return "GetuiNotice";
        }
    }
}
