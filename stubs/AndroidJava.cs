// Stand-in for Unity's bridge to the phone's Java side (AndroidJavaObject / AndroidJavaClass / AndroidJNIHelper): plain replacement written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every Java call made, as "Class.method(arg1, arg2)" (fields as "Class.field").</summary>
        public static List<string> calls = new List<string>();

        private readonly string _className;

        /// <summary>
        /// The arguments are ignored and no Java object is created in this stub, unlike Unity,
        /// which constructs one through JNI.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public void CallStatic(string method, params object[] args)
        {
            Record(method + "(" + Format(args) + ")");
        }

        /// <summary>
        /// Gives default(T), not the Java method's result as in Unity.
        /// </summary>
        public T CallStatic<T>(string method, params object[] args)
        {
            Record(method + "(" + Format(args) + ")");
            return default(T);
        }

        public T GetStatic<T>(string field)
        {
            Record(field);
            return default(T);
        }

        public void Dispose()
        {
        }

        private void Record(string member)
        {
            string call = _className + "." + member;
            calls.Add(call);
            Console.WriteLine("[java] " + call);
        }

        private static string Format(object[] args)
        {
            if (args == null)
            {
                return "";
            }
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                object arg = args[i];
                parts[i] = arg == null ? "null" : arg is bool ? ((bool)arg ? "true" : "false") : arg.ToString();
            }
            return string.Join(", ", parts);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public static class AndroidJNIHelper
    {
        public static bool debug;
    }
}
