/*
 * Keeps a pool of reusable objects for each type in a fixed-size slot array, with a non-generic
 * ObjectPool that finds activators through assembly attributes and runs shutdown actions. Obtain
 * and Return set up a missing pool by creating the activator registered for the type, and they
 * throw if that does not lead to Initialize. Obtain takes an object from the first occupied slot,
 * or builds one with the factory, and calls Reset. Return calls Cleanup and stores the object in
 * the first free slot. ShutdownAll drops every pool, after which the next Obtain or Return sets
 * the pool up again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace Beltelio.Collections {
    public static class ObjectPool<TReusable> where TReusable : class, IReusable {
        static object _Lock = new object();
        static ObjectHandle[] _Pool;
        static Func<TReusable> _Factory;

        static ObjectPool() {
            ObjectPool.RegisterShutdown(Shutdown);
        }

        /// <summary>
        /// The default size is the value of Parallel.ParallelDegree at the time of the call.
        /// </summary>
        public static void Initialize(Func<TReusable> factory) {
            Initialize(factory, Beltelio.Collections.Parallel.ParallelDegree);
        }

        /// <summary>
        /// Throws on a second call until Shutdown clears the pool; size is the slot count, and it
        /// must be at least 1.
        /// </summary>
        public static void Initialize(Func<TReusable> factory, int size) {
            lock (_Lock) {
                if (_Pool != null) {
                    throw new InvalidOperationException(typeof(ObjectPool<TReusable>).Name + " has already been initialized.");
                }
                if (factory == null) {
                    throw new ArgumentNullException("factory");
                }
                if (size <= 0) {
                    throw new ArgumentOutOfRangeException("size");
                }
                _Factory = factory;
                _Pool = new ObjectHandle[size];
                ObjectPool.RegisterShutdown(Shutdown);
            }
        }

        public static TReusable Obtain() {
            InitializePool();
            if (_Pool == null) {
                throw new InvalidOperationException(typeof(ObjectPool<TReusable>).Name + " has not been initialized. Try call ObjectPool<T>.Initialize or add a initialize method with PoolInitialize attribute");
            }

            var pool = _Pool;
            object o = null;
            // Each slot is claimed with CompareExchange so two threads reading the same object
            // cannot both take it; losing a race moves on to the next slot.
            for (int i = 0; i < pool.Length; i++) {
                o = pool[i].Value;
                if (o != null) {
                    if (o == Interlocked.CompareExchange(ref pool[i].Value, null, o)) {
                        break;
                    }
                    // Held by other thread, find next handle.
                    o = null;
                }
            }
            // An empty pool neither blocks nor fails: the factory supplies a new instance instead.
            if (o == null) {
                o = CreateInstance();
            }

            var reusable = (TReusable)o;
            reusable.Reset();
            return reusable;
        }

        public static void Return(TReusable obj) {
            InitializePool();
            if (_Pool == null) {
                throw new InvalidOperationException(typeof(ObjectPool<TReusable>).Name + " has not been initialized. Try call ObjectPool<T>.Initialize or add a initialize method with PoolInitialize attribute");
            }
            obj.Cleanup();
            // When every slot is occupied, the object is not stored and the pool keeps no
            // reference to it.
            for (int i = 0; i < _Pool.Length; i++) {
                if (_Pool[i].Value == null) {
                    _Pool[i].Value = obj;
                    break;
                }
            }
        }

        /// <summary>
        /// Empties the slots but keeps the array and the factory, so later Obtain calls build fresh
        /// instances.
        /// </summary>
        public static void Drain() {
            if (_Pool == null) {
                return;
            }

            lock (_Lock) {
                for (int i = 0; i < _Pool.Length; i++) {
                    _Pool[i].Value = null;
                }
            }
        }

        /// <summary>
        /// Registered from the static constructor and from each Initialize, so ObjectPool.ShutdownAll
        /// clears every generic pool, also one initialized again through an activator.
        /// </summary>
        public static void Shutdown() {
            lock (_Lock) {
                _Pool = null;
                _Factory = null;
            }
        }

        private static TReusable CreateInstance() {
            return _Factory();
        }

        private static void InitializePool() {
            if (_Pool != null) {
                return;
            }

            ObjectPool.InitializePool<TReusable>();
        }

        [Conditional("UNITY_EDITOR"), Conditional("IS_DEBUG")]
        private static void CheckReturn(object obj) {
            var pool = _Pool;
            for (int i = 0; i < pool.Length; i++) {
                object o = pool[i].Value;
                if (o == null) {
                    return;
                }
            }
        }

        // Wraps System.Threading.Interlocked.CompareExchange which requires the reference to be reference type
        private struct ObjectHandle {
            public object Value;
        }
    }

    public static class ObjectPool {
        static List<Action> _ShutdownList;

        static Dictionary<Type, Type> _Activators;

        /// <summary>
        /// Scans the assemblies loaded when this type is first used. Attributes whose target does
        /// not implement IReusable are ignored, and a later attribute for the same target replaces
        /// an earlier one.
        /// </summary>
        static ObjectPool() {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblies) {
                var attributes = assembly.GetCustomAttributes(typeof(PoolActivatorAttribute), false);
                foreach (PoolActivatorAttribute attribute in attributes) {
                    if (typeof(IReusable).IsAssignableFrom(attribute.Target)) {
                        if (_Activators == null) {
                            _Activators = new Dictionary<Type, Type>();
                        }
                        _Activators[attribute.Target] = attribute.Activator;
                    }
                }
            }
        }

        internal static void InitializePool<TReusable>() where TReusable : IReusable {
            var type = typeof(TReusable);
            if (_Activators != null && _Activators.ContainsKey(type)) {
                var t = _Activators[type];
                // The activator instance is discarded; only the work done by its constructor
                // matters.
                Activator.CreateInstance(t);
            }
        }

        internal static void RegisterShutdown(Action action) {
            if (_ShutdownList == null) {
                _ShutdownList = new List<Action>();
            }
            if (!_ShutdownList.Contains(action)) {
                _ShutdownList.Add(action);
            }
        }

        /// <summary>
        /// Runs each shutdown once and then forgets the list, so a second ShutdownAll does nothing
        /// until pools register again.
        /// </summary>
        public static void ShutdownAll() {
            if (_ShutdownList != null && _ShutdownList.Count > 0) {
                var count = _ShutdownList.Count;
                for (int i = 0; i < count; i++) {
                    var shutdown = _ShutdownList[i];
                    shutdown();
                    _ShutdownList[i] = null;
                }
                _ShutdownList = null;
            }
        }
    }

    /// <summary>
    /// Several may be declared per assembly. The first type is the activator, which needs a public
    /// parameterless constructor for Activator.CreateInstance; the second is the pooled type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    public sealed class PoolActivatorAttribute : Attribute {
        private readonly Type _activator;
        private readonly Type _target;

        public PoolActivatorAttribute(Type activatorType, Type reusableType) {
            _activator = activatorType;
            _target = reusableType;
        }

        public Type Activator { get { return _activator; } }
        public Type Target { get { return _target; } }
    }
}
