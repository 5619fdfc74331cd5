// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass: calls reach UnityPlayer.JavaSide (or an object it returned) by reflection.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly object target;

        internal AndroidJavaObject(object target) { this.target = target; }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            if (target == null) throw new InvalidOperationException("UnityPlayer.JavaSide is not set.");
            args = args ?? new object[0];
            var m = Array.Find(target.GetType().GetMethods(), x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new MissingMethodException(target.GetType().FullName, methodName);
            object r = null;
            try { r = m.Invoke(m.IsStatic ? null : target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            if (typeof(ReturnType) == typeof(AndroidJavaObject) && r != null) r = new AndroidJavaObject(r);
            return (ReturnType)r;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored here: every instance calls into UnityPlayer.JavaSide, while
        /// Unity's AndroidJavaClass binds to the Java class of that name, and CallStatic here makes
        /// an ordinary instance call.
        /// </summary>
        public AndroidJavaClass(string className) : base(UnityPlayer.JavaSide) { }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Call<ReturnType>(methodName, args); }
    }
}
