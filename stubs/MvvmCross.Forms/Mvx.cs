// Stand-in for MvvmCross.Platform.Mvx (MvvmCross 5): the IoC container (singletons only) and tracing.
using System;
using System.Collections.Generic;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform
{
    public static class Mvx
    {
        static readonly object Sync = new object();
        static readonly Dictionary<Type, object> Singletons = new Dictionary<Type, object>();
        static readonly Dictionary<Type, Func<object>> Constructors = new Dictionary<Type, Func<object>>();

        public static void RegisterSingleton<T>(T instance)
        {
            lock (Sync)
            {
                Constructors.Remove(typeof(T));
                Singletons[typeof(T)] = instance;
            }
        }

        public static void RegisterSingleton<T>(Func<T> constructor)
        {
            lock (Sync)
            {
                Singletons.Remove(typeof(T));
                Constructors[typeof(T)] = () => constructor();
            }
        }

        public static void LazyConstructAndRegisterSingleton<T>(Func<T> constructor) => RegisterSingleton(constructor);

        public static T GetSingleton<T>() => Resolve<T>();

        public static T Resolve<T>()
        {
            lock (Sync)
            {
                if (Singletons.TryGetValue(typeof(T), out var instance))
                    return (T)instance;
                if (!Constructors.TryGetValue(typeof(T), out var constructor))
                    throw new InvalidOperationException("Failed to resolve type " + typeof(T).FullName);
                instance = constructor();
                Constructors.Remove(typeof(T));
                Singletons[typeof(T)] = instance;
                return (T)instance;
            }
        }

        /// <summary>Forgets every registration, so tests can start the app again in the same process.</summary>
        public static void ClearAllRegistrations()
        {
            lock (Sync)
            {
                Singletons.Clear();
                Constructors.Clear();
            }
        }

        public static void Trace(string message) => Trace(MvxTraceLevel.Diagnostic, message);

        // The message goes on unformatted: callers pass JSON bodies and exception text holding braces.
        public static void Trace(MvxTraceLevel level, string message)
        {
            IMvxTrace trace;
            lock (Sync)
            {
                if (!Singletons.ContainsKey(typeof(IMvxTrace)) && !Constructors.ContainsKey(typeof(IMvxTrace)))
                    return;
                trace = Resolve<IMvxTrace>();
            }
            trace.Trace(level, "mvx", message);
        }
    }
}
