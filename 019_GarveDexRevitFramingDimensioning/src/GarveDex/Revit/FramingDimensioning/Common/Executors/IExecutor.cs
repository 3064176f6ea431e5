/*
 * Runs an action against the UIApplication, optionally reporting a boolean result to a callback.
 */
using System;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingDimensioning.Common.Executors
{
    public interface IExecutor
    {
        void Execute(Action<UIApplication> action);

        void Execute(Action<UIApplication> action, Action<bool> callback);
    }
}
