// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject): a stand-in of
// the phone. Calls are recorded on the object; startActivity logs the intent, as the share sheet a
// person would see.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        string className;
        List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return this is T self ? self : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
            {
                AndroidJavaObject intent = (AndroidJavaObject)args[0];
                Debug.Log("startActivity " + intent.className + ": " + string.Join(" ", intent.calls));
            }
        }

        /// <summary>A constant's name, or an object such as currentActivity.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)fieldName;
            }
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
