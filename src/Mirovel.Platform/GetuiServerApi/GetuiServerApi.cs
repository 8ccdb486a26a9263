/*
 * Sends push notifications through the Getui push SDK. PushMessageTask pops up to 100 queued
 * entries from the key-value store and parses each one as a Notice. It sends each notice to the
 * alias built from the receiver's ID, using PushMessage_all_alias. That method wraps title,
 * content and payload in a transmission template, adds an iOS APNs payload, and sends it as an
 * offline-capable single message. Send failures are collected and rethrown together once the batch
 * has been processed. BindAlias links a client ID to an alias so that alias-targeted pushes can
 * reach that device.
 */
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Collections.Generic;
using com.igetui.api.openservice;
using com.igetui.api.openservice.igetui;
using com.igetui.api.openservice.igetui.template;
using com.igetui.api.openservice.payload;

namespace Mirovel.Common
{
    public class GetuiServerApi : IGetuiServerApi
    {

        public class TransmissionContent
        {
            public string title { get; set; }

            public string content { get; set; }

            public string payload { get; set; }
        }

        /// <summary>
        /// Resolved from the DI container when each instance is constructed; it is the queue that
        /// PushMessageTask drains.
        /// </summary>
        IKvStore kvStore = DIContainer.Resolve<IKvStore>();

        #region 应用开发的时候请修改下面的内容为自己的

        /******************************************
（必选） 采用"Java SDK 快速入门"， "第二步 获取访问凭证 "中获得的应用配置，用户可以自行替换
*******************************************/
        static string HOST = "http://sdk.open.api.igexin.com/apiex.htm";

        /// <summary>
        /// Static fields are read once, when the type is initialized;
        /// ConfigurationManager.AppSettings returns null for a key that is absent.
        /// </summary>
        static string APPID = ConfigurationManager.AppSettings["GetuiAPPID"];
        static string APPKEY = ConfigurationManager.AppSettings["GetuiAppKey"];
        static string MASTERSECRET = ConfigurationManager.AppSettings["GetuiMasterSecret"];

        #endregion

        /// <summary>
        /// 安卓推送
        /// </summary>
        /// <param name="title"></param>
        /// <param name="content"></param>
        /// <param name="payload"></param>
        /// <param name="alias"></param>
        public void PushMessage_all_alias(string title, string content, string payload, string alias)
        {
            // The whole object is later serialized to JSON, so the client receives the lowercase
            // property names title, content and payload.
            TransmissionContent transmissionContent = new TransmissionContent();
            transmissionContent.title = title;
            transmissionContent.content = content;
            transmissionContent.payload = payload;
         
            IGtPush push = new IGtPush(HOST, APPKEY, MASTERSECRET);


            TransmissionTemplate template = TransmissionTemplate(transmissionContent);
            // 单推消息模型
            SingleMessage message = new SingleMessage();
            message.IsOffline = true;                  // 是否离线
            // 1000 * 3600 * 12 = 43,200,000, which is 12 hours counted in milliseconds and fits in
            // an int.
            message.OfflineExpireTime = 1000 * 3600 * 12;  // 离线时间
            message.Data = template;

            Target target = new Target();
            target.appId = APPID;
            // Targets by alias rather than by client ID, so the message goes to whichever client
            // was bound to this alias, for example through BindAlias.
            target.alias = alias;
            try
            {
                string rep = push.pushMessageToSingle(message, target);
                System.Console.WriteLine("-----------------------------------------------");
                System.Console.WriteLine("-----------------------------------------------");
                System.Console.WriteLine("----------------服务端返回结果：" + rep);
            }
            catch (RequestException e)
            {
                string requestId = e.RequestId;
                // Retries once, passing the request ID taken from the exception. A second failure
                // propagates to the caller, where PushMessageTask collects it.
                string rep = push.pushMessageToSingle(message, target, requestId);

                System.Console.WriteLine("-----------------------------------------------");
                System.Console.WriteLine("-----------------------------------------------");
                System.Console.WriteLine("----------------服务端返回结果：" + rep);
            }
        }

        static NotificationTemplate NotificationTemplate(TransmissionContent transmissionContent)
        {
            NotificationTemplate template = new NotificationTemplate();
            // 设置APPID与APPKEY
            template.AppId = APPID;
            template.AppKey = APPKEY;

            template.Title = transmissionContent.title;
            template.Text = transmissionContent.content;
            template.TransmissionType = "2";
            template.TransmissionContent = JsonConvert.SerializeObject(transmissionContent);

            string startTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string endTime = DateTime.Now.AddMinutes(30).ToString("yyyy-MM-dd HH:mm:ss");
            template.setDuration(startTime, endTime);

            return template;
        }

        /// <summary>
        /// 构建透传模板
        /// </summary>
        /// <param name="transmissionContent"></param>
        /// <returns></returns>
        static public TransmissionTemplate TransmissionTemplate(TransmissionContent transmissionContent)
        {
            TransmissionTemplate template = new TransmissionTemplate();
            // 设置APPID与APPKEY
            template.AppId = APPID;
            template.AppKey = APPKEY;
            // 透传消息设置，1为强制启动应用，客户端接收到消息后就会立即启动应用；2为等待应用启动
            template.TransmissionType = "2";
            // When called from PushMessageTask, payload already holds a serialized Notice. The
            // payload field is therefore an escaped JSON string nested inside this JSON.
            template.TransmissionContent = JsonConvert.SerializeObject(transmissionContent);
               
      
            // The delivery window runs from now to 30 minutes later in local time, e.g. from
            // "2000-01-01 10:00:00" to "2000-01-01 10:30:00".
            string startTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string endTime = DateTime.Now.AddMinutes(30).ToString("yyyy-MM-dd HH:mm:ss");
            template.setDuration(startTime, endTime);

            // This is the iOS side of the same message: the alert title and body repeat the
            // transmission title and content. The raw payload string travels under the custom key
            // "payload".
            APNPayload payload = new APNPayload();

            DictionaryAlertMsg alertMsg = new DictionaryAlertMsg();
            alertMsg.Title = transmissionContent.title;
            alertMsg.Body = transmissionContent.content;
            alertMsg.ActionLocKey = "ActionLocKey";
            alertMsg.LocKey = transmissionContent.content;
            alertMsg.addLocArg("LocArg");
            alertMsg.LaunchImage = "LaunchImage";
            // iOS8.2以上版本支持
            alertMsg.TitleLocKey = transmissionContent.title;
            alertMsg.addTitleLocArg("TitleLocArg");

            payload.AlertMsg = alertMsg;
            payload.Sound = @"test1.wav";
            payload.addCustomMsg("payload", transmissionContent.payload);
            template.setAPNInfo(payload);
            return template;
        }

        /// <summary>
        /// 接收消息JSON，推送消息
        /// </summary>
        public void PushMessageTask()
        {
            // Takes at most 100 entries per run. An entry is skipped when notice is still null
            // after TryParse.
            IEnumerable<KvValue> kvValues = kvStore.Pop(KvKeys.Instance().GetuiNotice(), 100);
            // One failed send does not stop the rest of the batch. Each exception is kept here so
            // that it can be reported after the loop.
            List<Exception> errors = new List<Exception>();
            foreach (KvValue kvValue in kvValues)
            {
                Notice notice = null;
                kvValue.TryParse<Notice>(out notice);

                if (notice != null)
                {
                    // 失败在本批其余通知推完后抛出
                    try
                    {
                        // The alias is the receiver ID as a string. The payload is the entire
                        // Notice serialized to JSON, not just its text.
                        this.PushMessage_all_alias(notice.GetuiTitle, notice.GetuiText, JsonConvert.SerializeObject(notice), notice.ReceiverId.ToString());
                    }
                    catch (Exception e)
                    {
                        errors.Add(e);
                    }
                }
            }
            // The exception is thrown only if at least one send failed. Notices that were sent
            // successfully in this batch stay sent.
            if (errors.Count > 0)
                throw new AggregateException(errors);
        }

        public void BindAlias(string alias, string clientId)
        {
            // Each call builds its own IGtPush client with the same static credentials, just as
            // PushMessage_all_alias does.
            IGtPush push = new IGtPush(HOST, APPKEY, MASTERSECRET);
            push.bindAlias(APPID, alias, clientId);
        }
    }
}
