/*
 * Shape that a queued notice line is read into as JSON.
 */
namespace Mirovel.Common
{
    public class Notice
    {
        public long ReceiverId { get; set; }

        public string GetuiTitle { get; set; }

        public string GetuiText { get; set; }
    }
}
