// Stand-in for the Android side: AndroidJavaClass and AndroidJavaObject find the C# class of the same
// full name and call it by reflection; UnityPlayer and UnityMainActivity stand in for the Java
// classes that ADManager reaches. The ad SDK, store and platform services are not rebuilt: each
// call prints one line of what would be shown, and the answers go back by name to ADManager.
using System;
using System.Linq;
using System.Reflection;
using com.unity3d.player;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly object target;
        protected readonly Type type;

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);

        protected object Invoke(string methodName, object[] args) =>
            type.GetMethod(methodName).Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(null, AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null)) { }

        public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            object value = type.GetField(fieldName).GetValue(null);
            return value is T t ? t : (T)(object)new AndroidJavaObject(value, value.GetType());
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static object currentActivity = new com.game.common.UnityMainActivity();

        /// <summary>How the activity answers the game: calls the method on the named GameObject.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message) =>
            UnityEngine.GameObject.Find(objectName).SendMessage(methodName, message);
    }
}

namespace com.game.common
{
    public class UnityMainActivity
    {
        /// <summary>The ad strategy the store build would report.</summary>
        public static int ggtype = 1;

        public int getGGtype() => ggtype;

        static void Show(string what) => Console.WriteLine("[android] " + what);
        static void Answer(string method) => UnityPlayer.UnitySendMessage("ADManager", method, "");

        public static void showBanner() => Show("banner");
        public static void showInsert() => Show("insert");
        public static void showNative(int x, int y, int size) => Show($"native at {x},{y} size {size}");
        public static void hideNative() => Show("native hidden");
        public static void FullScreenVideo() => Show("full screen video");
        public static void onEvent(string name) => Show("event " + name);
        public static void yszc() => Show("privacy policy");
        public static void more() => Show("more games");
        public static void slts(int age, string content) => Show($"age tip {age} {content}");
        public static void androidToast(string text) => Show("toast: " + text);

        public static void showVideo()
        {
            Show("rewarded video");
            Answer("onVideoShow");
            Answer("onVideoComplete");
        }

        public static void enterVivoGameCenter()
        {
            Show("game center");
            Answer("enterVivoGameCenterSucccess");
        }

        public static void exitGame()
        {
            Show("exit");
            Answer("unityExitGame");
        }
    }
}
