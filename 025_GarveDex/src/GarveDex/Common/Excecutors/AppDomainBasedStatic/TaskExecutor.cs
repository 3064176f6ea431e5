using System;

namespace GarveDex.Common.Excecutors.AppDomainBasedStatic
{
    /// <summary>
    /// Executors that one add-in publishes in the AppDomain under a name, for the others to use.
    /// </summary>
    public static class TaskExecutor
    {
        /// <summary>
        /// The executor published under the name, e.g. "Ac.FramingTaskExecutor"; null while none is.
        /// </summary>
        public static Action<Action> GetModellesFramingTaskExecutor(string name)
        {
            return AppDomain.CurrentDomain.GetData(name) as Action<Action>;
        }
    }
}
