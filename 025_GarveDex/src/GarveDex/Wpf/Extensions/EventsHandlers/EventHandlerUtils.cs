using System;
using System.Reflection;

namespace GarveDex.Wpf.Extensions.EventsHandlers
{
    public static class EventHandlerUtils
    {
        /// <summary>
        /// A handler that holds its target weakly, so that subscribing does not keep the target alive; once the target
        /// is collected, the next event detaches the handler through <paramref name="unregister"/>. A handler of a
        /// static method is returned as it is.
        /// </summary>
        public static TDelegate MakeWeakSpecial<TDelegate>(this TDelegate handler, Action<TDelegate> unregister) where TDelegate : Delegate
        {
            if (handler.Target == null)
                return handler;
            var weak = new WeakHandler<TDelegate>(handler, unregister);
            weak.Handler = (TDelegate)Delegate.CreateDelegate(typeof(TDelegate), weak, WeakHandler<TDelegate>.InvokeMethod);
            return weak.Handler;
        }

        private sealed class WeakHandler<TDelegate> where TDelegate : Delegate
        {
            internal static readonly MethodInfo InvokeMethod = typeof(WeakHandler<TDelegate>).GetMethod(nameof(Invoke));

            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private readonly Action<TDelegate> _unregister;

            internal TDelegate Handler;

            internal WeakHandler(TDelegate handler, Action<TDelegate> unregister)
            {
                _target = new WeakReference(handler.Target);
                _method = handler.Method;
                _unregister = unregister;
            }

            public void Invoke(object sender, EventArgs e)
            {
                var target = _target.Target;
                if (target == null)
                {
                    _unregister?.Invoke(Handler);
                    return;
                }

                _method.Invoke(target, new[] { sender, e });
            }
        }
    }
}
