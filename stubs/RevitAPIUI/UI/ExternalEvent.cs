// Stand-in for the host's RevitAPIUI: external events. The host runs a raised event's handler when it
// is idle; here the host example (or a test) runs them through ExternalEvent.ExecutePending.
namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest { Accepted, Pending, Denied, TimedOut }

    public class ExternalEvent : IDisposable
    {
        private static readonly List<ExternalEvent> Raised = new List<ExternalEvent>();
        private readonly IExternalEventHandler _handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            _handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            if (handler == null)
                throw new ArgumentNullException(nameof(handler));
            return new ExternalEvent(handler);
        }

        public bool IsPending { get; private set; }

        public ExternalEventRequest Raise()
        {
            lock (Raised)
            {
                if (IsPending)
                    return ExternalEventRequest.Pending;
                IsPending = true;
                Raised.Add(this);
            }
            return ExternalEventRequest.Accepted;
        }

        /// <summary>Stand-in only: the host is idle and runs the handlers of the raised events, in order.</summary>
        public static void ExecutePending(UIApplication app)
        {
            List<ExternalEvent> pending;
            lock (Raised)
            {
                pending = Raised.ToList();
                Raised.Clear();
            }
            foreach (var externalEvent in pending)
            {
                externalEvent.IsPending = false;
                externalEvent._handler.Execute(app);
            }
        }

        public void Dispose()
        {
            lock (Raised)
            {
                Raised.Remove(this);
                IsPending = false;
            }
        }
    }
}
