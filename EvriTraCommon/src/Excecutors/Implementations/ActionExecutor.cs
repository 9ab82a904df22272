using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using EvriTra.Common.Excecutors.Interfaces;

namespace EvriTra.Common.Excecutors.Implementations
{
    /// <summary>
    /// Queues the actions of modeless windows and runs them in order in the host's API context.
    /// Tasks holds the actions not run yet.
    /// </summary>
    public class ActionExecutor : IExecutor<Action>
    {
        public ActionExecutor(UIApplication uiApp)
        {
            UiApp = uiApp;
        }

        public UIApplication UiApp { get; }

        public Queue<Action> Tasks { get; } = new Queue<Action>();

        public void Execute(Action task)
        {
            Tasks.Enqueue(task);
            if (Tasks.Count == 1)
            {
                RunTasks();
            }
        }

        private void RunTasks()
        {
            while (Tasks.Count > 0)
            {
                try
                {
                    Tasks.Peek()();
                }
                finally
                {
                    Tasks.Dequeue();
                }
            }
        }
    }
}
