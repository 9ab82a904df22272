// Stand-in for the host's RevitAPI (Autodesk.Revit.DB.Events): the failures-processing event's
// arguments, carrying the failures of a transaction and the handler's answer.
namespace Autodesk.Revit.DB.Events
{
    public class FailuresProcessingEventArgs : EventArgs
    {
        private readonly FailuresAccessor _failuresAccessor;
        private FailureProcessingResult _result = FailureProcessingResult.Continue;

        public FailuresProcessingEventArgs(FailuresAccessor failuresAccessor) { _failuresAccessor = failuresAccessor; }

        public FailuresAccessor GetFailuresAccessor() => _failuresAccessor;
        public FailureProcessingResult GetProcessingResult() => _result;
        public void SetProcessingResult(FailureProcessingResult result) => _result = result;
    }
}
