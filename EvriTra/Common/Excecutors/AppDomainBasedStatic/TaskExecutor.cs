using System;

namespace EvriTra.Common.Excecutors.AppDomainBasedStatic
{
    /// <summary>
    /// Executors kept in the application domain by name, so windows that stay open beside the
    /// host can hand it the work that must run in the host's own context.
    /// </summary>
    public static class TaskExecutor
    {
        /// <summary>
        /// Keeps the executor under the name for the life of the application domain.
        /// </summary>
        public static void SetModellesTaskExecutor(string name, Action<Action> executor)
        {
            AppDomain.CurrentDomain.SetData(name, executor);
        }

        /// <summary>
        /// The executor kept under the name; when none is kept, one that runs the task at once.
        /// </summary>
        public static Action<Action> GetModellesTaskExecutor(string name)
        {
            if (AppDomain.CurrentDomain.GetData(name) is Action<Action> executor)
            {
                return executor;
            }
            return task => task();
        }

        /// <summary>
        /// Hands the task to the executor kept under the name, or runs it at once when none is kept.
        /// </summary>
        public static void ExecuteTaskModalOrModless(Action task, string name)
        {
            GetModellesTaskExecutor(name)(task);
        }
    }
}
