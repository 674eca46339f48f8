// Stand-in for the engine's Android bridge and, behind it, the Android side and its ad SDK: each
// call prints its class, method and arguments. A call whose result is a bridge object returns a
// new one; any other result is its type's default, so no ad is ever ready and no banner is on, as
// for an app the ad network has nothing for. A runnable handed to runOnUiThread runs at once.
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        private readonly string name;

        internal AndroidJavaObject(string name)
        {
            this.name = name;
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("Android: " + name + "." + methodName + "(" + string.Join(", ", args.Select(Show)) + ")");
            if (methodName == "runOnUiThread")
            {
                args.OfType<AndroidJavaRunnable>().ToList().ForEach(r => r());
            }
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name + "." + methodName + "()") : default;
        }

        public void CallStatic(string methodName, params object[] args) => Call<object>(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Android: " + name + "." + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name + "." + fieldName) : default;
        }

        private static string Show(object arg) =>
            arg is string s ? "\"" + s + "\"" : arg is AndroidJavaObject o ? o.name : arg is AndroidJavaRunnable ? "runnable" : arg?.ToString() ?? "null";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
