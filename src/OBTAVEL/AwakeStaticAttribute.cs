using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Marks a public static method with no parameters that must run once before the first scene
    /// loads. Each marked method calls Done(typeof(its class)) first, so the class counts as
    /// started and the boot does not run it again.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class AwakeStaticAttribute : Attribute
    {
        private static readonly HashSet<Type> done = new HashSet<Type>();

        public AwakeStaticAttribute() { }

        public static void Done(Type type)
        {
            lock (done)
            {
                done.Add(type);
            }
        }

        private static bool IsDone(Type type)
        {
            lock (done)
            {
                return done.Contains(type);
            }
        }

        /// <summary>
        /// Finds every [AwakeStatic] method of this assembly and invokes the ones whose class is
        /// not started yet. Classes run in the order of their full names, so the start order does
        /// not depend on reflection. A failing method is logged and the others still run.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void AwakeAll()
        {
            var methods = new List<MethodInfo>();
            foreach (var type in typeof(AwakeStaticAttribute).Assembly.GetTypes())
            {
                foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.IsDefined(typeof(AwakeStaticAttribute), false))
                    {
                        methods.Add(method);
                    }
                }
            }
            methods.Sort((a, b) => string.CompareOrdinal(a.DeclaringType.FullName + "." + a.Name, b.DeclaringType.FullName + "." + b.Name));

            foreach (var method in methods)
            {
                if (IsDone(method.DeclaringType))
                {
                    continue;
                }
                if (method.GetParameters().Length != 0 || method.ContainsGenericParameters)
                {
                    Debug.LogError("AwakeStatic: " + method.DeclaringType.FullName + "." + method.Name + " must take no parameters");
                    continue;
                }
                try
                {
                    method.Invoke(null, null);
                }
                catch (TargetInvocationException ex)
                {
                    Debug.LogError("AwakeStatic: " + method.DeclaringType.FullName + "." + method.Name + " failed: " + ex.InnerException);
                }
                // A method that forgot to call Done still runs only once.
                Done(method.DeclaringType);
            }
        }
    }
}
