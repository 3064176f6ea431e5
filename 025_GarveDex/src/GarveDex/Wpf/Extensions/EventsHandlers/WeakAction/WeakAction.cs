/*
 * Wraps a delegate so that calling it later goes through reflection on the saved method and
 * target. By default the target is held by a weak reference, so the wrapper does not keep it
 * alive. The typed subclasses only fix the signature of Execute and pass their arguments to the
 * shared Invoke.
 */
using System;
using System.Reflection;

namespace GarveDex.Wpf.Extensions.EventsHandlers.WeakAction
{
    /// <summary>
    /// Holds a delegate without keeping its target alive, unless asked to: a handler handed to a long-lived object does
    /// not hold its window. Once the target is collected, the delegate does nothing and returns the default.
    /// </summary>
    public abstract class WeakDelegate
    {
        private readonly MethodInfo _method;
        private readonly WeakReference _target;
        private readonly object _keptTarget;

        protected WeakDelegate(Delegate action, bool keepTargetAlive)
        {
            _method = action.Method;
            // A static method has no target, so there is nothing to hold weakly; it is kept as
            // null and invoked as static.
            if (keepTargetAlive || action.Target == null)
                _keptTarget = action.Target;
            else
                _target = new WeakReference(action.Target);
        }

        /// <summary>
        /// Arguments go through MethodInfo.Invoke, so an exception thrown by the method arrives
        /// wrapped in a TargetInvocationException.
        /// </summary>
        protected object Invoke(params object[] arguments)
        {
            object target = _target == null ? _keptTarget : _target.Target;
            // The method is not called once the weakly held target is collected.
            if (_target != null && target == null) return null;
            return _method.Invoke(target, arguments);
        }
    }

    public class WeakAction : WeakDelegate
    {
        public WeakAction(Action action, bool keepTargetAlive = false) : base(action, keepTargetAlive)
        {
        }

        public void Execute() => Invoke();
    }

    public class WeakAction<T> : WeakDelegate
    {
        public WeakAction(Action<T> action, bool keepTargetAlive = false) : base(action, keepTargetAlive)
        {
        }

        public void Execute(T arg) => Invoke(arg);
    }

    public class WeakFunc<TResult> : WeakDelegate
    {
        public WeakFunc(Func<TResult> func, bool keepTargetAlive = false) : base(func, keepTargetAlive)
        {
        }

        /// <summary>
        /// A null from a collected target, or from the method itself, becomes default(TResult). For
        /// example, a WeakFunc&lt;int&gt; whose target is gone returns 0.
        /// </summary>
        public TResult Execute() => (TResult)(Invoke() ?? default(TResult));
    }

    public class WeakFunc<T, TResult> : WeakDelegate
    {
        public WeakFunc(Func<T, TResult> func, bool keepTargetAlive = false) : base(func, keepTargetAlive)
        {
        }

        public TResult Execute(T parameter) => (TResult)(Invoke(parameter) ?? default(TResult));
    }

    public class WeakFunc<T1, T2, TResult> : WeakDelegate
    {
        public WeakFunc(Func<T1, T2, TResult> func, bool keepTargetAlive = false) : base(func, keepTargetAlive)
        {
        }

        public TResult Execute(T1 parameter1, T2 parameter2) => (TResult)(Invoke(parameter1, parameter2) ?? default(TResult));
    }
}
