// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject) and, behind it, the phone SDK
// ("tr.common.TRPlatform", "tr.common.TRActivity": ads, billing, analytics, switches) — see PhoneSdk below.
// java.util.HashMap objects are real maps (put/get/size).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;
        readonly Dictionary<object, object> map; // java.util.HashMap

        /// <summary>
        /// Unlike Unity, no Java object is created and the constructor arguments are ignored. Only
        /// java.util.HashMap gets real state; every other class answers through PhoneSdk.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (className == "java.util.HashMap") map = new Dictionary<object, object>();
        }

        public void Call(string methodName, params object[] args) { Invoke<object>(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Invoke<T>(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { PhoneSdk.Answer<object>(className, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return PhoneSdk.Answer<T>(className, methodName, args); }

        T Invoke<T>(string methodName, object[] args)
        {
            if (map == null) return PhoneSdk.Answer<T>(className, methodName, args);
            object result;
            switch (methodName)
            {
                case "put": map.TryGetValue(args[0], out result); map[args[0]] = args[1]; break;
                case "get": map.TryGetValue(args[0], out result); break;
                case "size": result = map.Count; break;
                default: throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            }
            return result == null ? default : (T)result;
        }

        public override string ToString()
        {
            return map == null ? className : "{" + string.Join(", ", map.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // 手机 SDK 的替身 (仅宿主/测试使用):
    // - 查询: Has...广告, getSwichState, IsOpenNetWork, showAdTip 为 true; GetChannel = channel (环境变量 SDK_CHANNEL, 默认空);
    //   GetStandardTime 0; 版本 1.1.168 / 168.
    // - ShowVideo: 下一帧向 "TRPlatform" 发送 onFinishWatchVideo (视频看完).
    // - PurchaseItem: 记入 purchases, 永不完成 (未付款). 测试自己发送 onPurchaseItemComplete.
    // - 其余调用只记录 (calls 与 Debug.Log).
    public static class PhoneSdk
    {
        public const string versionName = "1.1.168";
        public const int versionCode = 168;
        public static string channel = Environment.GetEnvironmentVariable("SDK_CHANNEL") ?? "";
        public static readonly List<string> calls = new List<string>();
        public static readonly List<string> purchases = new List<string>();
        static readonly List<KeyValuePair<int, string>> pending = new List<KeyValuePair<int, string>>(); // (请求时的帧, 视频类型)

        static PhoneSdk()
        {
            EngineHost.frameTick += Deliver;
            EngineHost.onReset += () => { pending.Clear(); calls.Clear(); purchases.Clear(); };
        }

        /// <summary>Number of logged calls to the given SDK method.</summary>
        public static int Count(string method) { return calls.Count(c => c.StartsWith(method + "(")); }

        internal static T Answer<T>(string className, string method, object[] args)
        {
            string line = method + "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a + "")) + ")";
            calls.Add(line);
            Debug.Log("[sdk] " + className + "." + line);
            object r = null;
            switch (method)
            {
                case "getSwichState":
                case "IsOpenNetWork":
                case "showAdTip": r = true; break;
                case "GetChannel": r = channel; break;
                case "GetStandardTime": r = 0L; break;
                case "GetVersionName": r = versionName; break;
                case "GetVersionCode": r = versionCode; break;
                case "GetIMEI": r = "000000000000000"; break;
                case "GetPackageName": r = "com.my.unitygame"; break;
                case "ShowVideo":
                    pending.Add(new KeyValuePair<int, string>(Time.frameCount, args.Length > 0 ? args[0] + "" : ""));
                    break;
                case "PurchaseItem": purchases.Add(args[0] + ""); break;
                default:
                    if (method.StartsWith("Has")) r = true;
                    break;
            }
            if (r == null)
            {
                // An unknown method gives default here, with a warning, whereas Unity's bridge
                // throws when the Java method does not exist.
                if (typeof(T) != typeof(object)) Debug.LogWarning("[sdk] no answer for " + method + ", returning default");
                return default;
            }
            return (T)r;
        }

        // 视频在请求的下一帧算作看完
        static void Deliver()
        {
            foreach (var p in pending.ToList())
            {
                if (p.Key >= Time.frameCount) continue;
                pending.Remove(p);
                var target = GameObject.Find("TRPlatform");
                if (target == null) { Debug.LogWarning("[sdk] onFinishWatchVideo: no active GameObject \"TRPlatform\""); continue; }
                Debug.Log("[sdk] -> TRPlatform.onFinishWatchVideo(\"" + p.Value + "\")");
                target.SendMessage("onFinishWatchVideo", p.Value);
            }
        }
    }
}
