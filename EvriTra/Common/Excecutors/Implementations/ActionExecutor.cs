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
        private bool _running;

        public ActionExecutor(UIApplication uiApp)
        {
            UiApp = uiApp;
        }

        /// <summary>
        /// At start-up the session is not there yet: it is taken from the host's idle event.
        /// </summary>
        public ActionExecutor(UIControlledApplication application)
        {
            application.Idling += OnIdling;
        }

        public UIApplication UiApp { get; private set; }

        public Queue<Action> Tasks { get; } = new Queue<Action>();

        public void Execute(Action task)
        {
            Tasks.Enqueue(task);
            if (_running)
            {
                return;
            }

            _running = true;
            try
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
            finally
            {
                _running = false;
            }
        }

        private void OnIdling(object sender, Autodesk.Revit.UI.Events.IdlingEventArgs e)
        {
            UiApp = sender as UIApplication;
        }
    }
}
