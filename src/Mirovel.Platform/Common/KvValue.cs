/*
 * Wraps one raw string taken from the store, to be read later as JSON of whatever type the caller
 * asks for.
 */
using Newtonsoft.Json;

namespace Mirovel.Common
{
    public class KvValue
    {
        string value;

        public KvValue(string value)
        {
            this.value = value;
        }

        /// <summary>
        /// 按 JSON 读取值，不是该 JSON 时返回 false
        /// </summary>
        public bool TryParse<T>(out T value)
        {
            try
            {
                value = JsonConvert.DeserializeObject<T>(this.value);
            }
            catch (JsonException)
            {
                value = default(T);
            }
            // A reference-type result is null after a parse error or a JSON null, so it gives
            // false; "not a notice" fails, {"ReceiverId":3} succeeds.
            return value != null;
        }
    }
}
