/*
 * Drives Program.Main end to end by feeding it stdin and capturing stdout, using the stub
 * IGtPush's JSON replies as the observable result, and checks template building directly. Static
 * state carries over between calls: DIContainer registrations, IGtPush bindings and
 * FailingRequests. As a result, each Main run re-registers its services but still sees bindings
 * made earlier.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mirovel.Common;
using Mirovel.Tasks;
using Newtonsoft.Json;
using com.igetui.api.openservice;
using com.igetui.api.openservice.igetui.template;
using com.igetui.api.openservice.payload;
using Xunit;

namespace Mirovel.Platform.Tests
{
    public class GetuiServerApiTests
    {
        /// <summary>
        /// Restores the previous Console.Out in finally, so a throwing action still has its
        /// redirection undone before the exception propagates.
        /// </summary>
        static string Capture(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Lines use Program's format of bind lines or notice JSON; Main returns once this reader
        /// is exhausted.
        /// </summary>
        static string Start(string input)
        {
            Console.SetIn(new StringReader(input));
            return Capture(() => Program.Main(new string[0]));
        }

        [Fact]
        public void TaskPushesQueuedNoticesAndSkipsOthers()
        {
            string output = Start("{\"ReceiverId\":1,\"GetuiTitle\":\"t\",\"GetuiText\":\"a\"}\nnot a notice\n{\"ReceiverId\":2,\"GetuiTitle\":\"t\",\"GetuiText\":\"b\"}\n");

            // Each push reply serializes target.alias, so the captured aliases list which
            // receivers were pushed; "not a notice" must add none.
            string[] aliases = Regex.Matches(output, "\"alias\":\"(\\w+)\"").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(new[] { "1", "2" }, aliases);
            // A second run of the task must print nothing, which shows the first run emptied the
            // queue.
            Assert.Equal("", Capture(() => new GetuiServerTask().Execute(new TaskDetail())));

            // Makes the next two pushes throw RequestException; the test expects Main to end with
            // an AggregateException while receiver 4's push is still printed.
            IGtPush.FailingRequests = 2;
            Console.SetIn(new StringReader("{\"ReceiverId\":3}\n{\"ReceiverId\":4}\n"));
            output = Capture(() => Assert.Throws<AggregateException>(() => Program.Main(new string[0])));
            Assert.Contains("\"alias\":\"4\"", output);
        }

        [Fact]
        public void PushReachesBoundClient()
        {
            // Start also runs the task once on an empty queue; the bind line is expected to tie
            // alias 42 to client cid-abc in the stub's static map.
            Start("bind 42 cid-abc\n");

            // Resolves the API instance that Main registered, so the push goes through the binding
            // just made.
            string output = Capture(() => DIContainer.Resolve<IGetuiServerApi>().PushMessage_all_alias("t", "c", "p", "42"));
            Assert.Contains("\"clientId\":\"cid-abc\"", output);
        }

        [Fact]
        public void TransmissionTemplateCarriesTitleContentAndPayload()
        {
            GetuiServerApi.TransmissionContent content = new GetuiServerApi.TransmissionContent { title = "t", content = "c", payload = "p" };

            TransmissionTemplate template = GetuiServerApi.TransmissionTemplate(content);

            // The content travels as JSON of the same type, so deserializing it gives back title,
            // content and payload; transmission type "2" is expected.
            GetuiServerApi.TransmissionContent sent = JsonConvert.DeserializeObject<GetuiServerApi.TransmissionContent>(template.TransmissionContent);
            Assert.Equal(("t", "c", "p", "2"), (sent.title, sent.content, sent.payload, template.TransmissionType));
            DictionaryAlertMsg alertMsg = template.APNInfo.AlertMsg;
            // The APN alert is expected to mirror title and content, with TitleLocKey and LocKey
            // also set to them and the payload carried as a custom message.
            Assert.Equal(("t", "c", "p", "t", "c"), (alertMsg.Title, alertMsg.Body, template.APNInfo.CustomMsg["payload"], alertMsg.TitleLocKey, alertMsg.LocKey));
        }
    }
}
