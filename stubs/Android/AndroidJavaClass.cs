// Stand-in for the engine's bridge to an Android Java class. Behind it stands the ad and billing
// SDK of the game's Android build; here it answers as a device whose SDK has no ad available and
// nothing paid ("0" to every state query), holds the calls it was sent, and never calls back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        /// <summary>Every static call sent to any class: the class, the method and the arguments.</summary>
        public static readonly List<string> Calls = new List<string>();

        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Calls.Add(className + "." + methodName + "(" + string.Join(",", args) + ")");
        }

        /// <summary>
        /// A string answer is "0"; the answer to an ad's state query (U3dCallIOSBackString) also
        /// carries its times, none here: "0,0,0,0".
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            if (typeof(T) != typeof(string))
                return default(T);
            return (T)(object)(methodName == "U3dCallIOSBackString" ? "0,0,0,0" : "0");
        }
    }
}
