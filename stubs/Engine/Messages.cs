// Stand-in for the way Unity calls a script's messages (Awake, Update, OnClick, ...): by method name through reflection; what a message throws is logged.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), List<MethodInfo>> Cache = new Dictionary<(Type, string), List<MethodInfo>>();

        // The instance methods so named that take at most one parameter, of the type and its bases, most derived first.
        private static List<MethodInfo> Find(Type type, string name)
        {
            List<MethodInfo> found;
            if (!Cache.TryGetValue((type, name), out found))
            {
                found = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            found.Add(m);
                        }
                    }
                }
                Cache[(type, name)] = found;
            }
            return found;
        }

        internal static bool Has(Type type, string name)
        {
            return Find(type, name).Count > 0;
        }

        // Calls the method that takes no parameter.
        internal static void Call(Component target, string name)
        {
            Send(target, name, null, false);
        }

        // Calls the method that takes the value, else the one that takes nothing.
        internal static void Send(Component target, string name, object value, bool withValue = true)
        {
            foreach (MethodInfo m in Find(target.GetType(), name))
            {
                ParameterInfo[] parameters = m.GetParameters();
                if (parameters.Length == 1)
                {
                    Type type = parameters[0].ParameterType;
                    if (!withValue || (value == null ? type.IsValueType : !type.IsInstanceOfType(value)))
                    {
                        continue;
                    }
                }
                try
                {
                    m.Invoke(target, parameters.Length == 0 ? null : new object[] { value });
                }
                catch (TargetInvocationException e)
                {
                    Host.Report(e.InnerException);
                }
                return;
            }
        }
    }
}
