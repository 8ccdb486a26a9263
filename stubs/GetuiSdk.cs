// 个推服务端 SDK（com.igetui.api.openservice）与个推推送服务的内存替身：没有注册源提供该 SDK。
// 只有 GetuiServerApi.cs 调用的成员；不走网络，别名绑定存在本进程内存中，回复由收到的内容算出。
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Newtonsoft.Json;
using com.igetui.api.openservice.igetui;
using com.igetui.api.openservice.payload;

namespace com.igetui.api.openservice
{
    public class IGtPush
    {
        static ConcurrentDictionary<string, string> clientIds = new ConcurrentDictionary<string, string>();

        // 只由测试设置：接下来这么多次推送请求失败，如同服务不可达
        public static int FailingRequests;

        /// <summary>
        /// The arguments are ignored here; the real IGtPush uses host, appKey and masterSecret to
        /// address and authenticate its requests to the Getui server.
        /// </summary>
        public IGtPush(string host, string appKey, string masterSecret)
        {
        }

        public string bindAlias(string appId, string alias, string clientId)
        {
            clientIds[appId + "/" + alias] = clientId;
            return JsonConvert.SerializeObject(new { result = "ok", alias, clientId });
        }

        public string pushMessageToSingle(SingleMessage message, Target target)
        {
            return pushMessageToSingle(message, target, null);
        }

        public string pushMessageToSingle(SingleMessage message, Target target, string requestId)
        {
            if (FailingRequests > 0)
            {
                FailingRequests--;
                throw new RequestException();
            }
            string clientId;
            clientIds.TryGetValue(target.appId + "/" + target.alias, out clientId);
            string status = clientId != null ? "sent" : message.IsOffline ? "held offline" : "no client";
            return JsonConvert.SerializeObject(new { result = "ok", requestId, target.alias, clientId, status, message });
        }
    }

    public class RequestException : Exception
    {
        public string RequestId { get; set; }
    }
}

namespace com.igetui.api.openservice.igetui
{
    public class SingleMessage
    {
        public bool IsOffline { get; set; }

        public long OfflineExpireTime { get; set; }

        public object Data { get; set; }
    }

    public class Target
    {
        public string appId { get; set; }

        public string alias { get; set; }
    }
}

namespace com.igetui.api.openservice.igetui.template
{
    public class TransmissionTemplate
    {
        public string AppId { get; set; }

        public string AppKey { get; set; }

        public string TransmissionType { get; set; }

        public string TransmissionContent { get; set; }

        public string[] Duration { get; set; }

        public APNPayload APNInfo { get; set; }

        public void setDuration(string begin, string end)
        {
            Duration = new string[] { begin, end };
        }

        public void setAPNInfo(APNPayload payload)
        {
            APNInfo = payload;
        }
    }

    public class NotificationTemplate : TransmissionTemplate
    {
        public string Title { get; set; }

        public string Text { get; set; }
    }
}

namespace com.igetui.api.openservice.payload
{
    public class APNPayload
    {
        public DictionaryAlertMsg AlertMsg { get; set; }

        public string Sound { get; set; }

        public Dictionary<string, string> CustomMsg { get; } = new Dictionary<string, string>();

        public void addCustomMsg(string key, string value)
        {
            CustomMsg[key] = value;
        }
    }

    public class DictionaryAlertMsg
    {
        public string Title { get; set; }

        public string Body { get; set; }

        public string ActionLocKey { get; set; }

        public string LocKey { get; set; }

        public List<string> LocArgs { get; } = new List<string>();

        public string LaunchImage { get; set; }

        public string TitleLocKey { get; set; }

        public List<string> TitleLocArgs { get; } = new List<string>();

        public void addLocArg(string arg)
        {
            LocArgs.Add(arg);
        }

        public void addTitleLocArg(string arg)
        {
            TitleLocArgs.Add(arg);
        }
    }
}
