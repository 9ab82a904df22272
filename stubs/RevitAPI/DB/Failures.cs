// Stand-in for the host's RevitAPI: the failures a transaction raises and the preprocessor that handles them.
namespace Autodesk.Revit.DB
{
    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum FailureProcessingResult { Continue, ProceedWithCommit, ProceedWithRollBack, WaitForUserInput }

    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }

    public enum FailureResolutionType { Invalid, Default, MoveElements, DeleteElements, FixElements, UnlockConstraints, SkipElements, DetachElements, SetValue, SaveDocument, ShowElements, Others }

    public class FailureDefinitionId
    {
        public FailureDefinitionId(Guid guid) { Guid = guid; }

        public Guid Guid { get; }

        public override bool Equals(object obj) => obj is FailureDefinitionId other && other.Guid == Guid;
        public override int GetHashCode() => Guid.GetHashCode();
        public static bool operator ==(FailureDefinitionId a, FailureDefinitionId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(FailureDefinitionId a, FailureDefinitionId b) => !(a == b);
    }

    public class FailureMessageAccessor
    {
        private readonly FailureDefinitionId _definitionId;
        private readonly FailureSeverity _severity;
        private readonly string _description;

        /// <summary>Stand-in only: a failure as a transaction raises it.</summary>
        public FailureMessageAccessor(FailureDefinitionId definitionId, FailureSeverity severity, string description = "")
        {
            _definitionId = definitionId;
            _severity = severity;
            _description = description;
        }

        internal List<FailureResolutionType> AttemptedResolutions { get; } = new List<FailureResolutionType>();

        public FailureDefinitionId GetFailureDefinitionId() => _definitionId;
        public FailureSeverity GetSeverity() => _severity;
        public string GetDescriptionText() => _description;
    }

    public class FailuresAccessor
    {
        private readonly string _transactionName;
        private readonly List<FailureMessageAccessor> _messages;

        /// <summary>Stand-in only: the failures of one transaction.</summary>
        public FailuresAccessor(string transactionName, IEnumerable<FailureMessageAccessor> messages)
        {
            _transactionName = transactionName;
            _messages = messages.ToList();
        }

        public IList<FailureMessageAccessor> GetFailureMessages() => _messages.ToList();
        public string GetTransactionName() => _transactionName;

        public IList<FailureResolutionType> GetAttemptedResolutionTypes(FailureMessageAccessor failure) =>
            failure.AttemptedResolutions.ToList();

        /// <summary>Stand-in only: records a resolution tried on a failure.</summary>
        public void AddAttemptedResolution(FailureMessageAccessor failure, FailureResolutionType type) =>
            failure.AttemptedResolutions.Add(type);

        /// <summary>Removes a warning from the transaction's failures.</summary>
        public void DeleteWarning(FailureMessageAccessor failure)
        {
            if (failure.GetSeverity() != FailureSeverity.Warning)
                throw new InvalidOperationException("Only warnings can be deleted.");
            _messages.Remove(failure);
        }

        /// <summary>Resolves a failure with its default resolution, which removes it.</summary>
        public void ResolveFailure(FailureMessageAccessor failure)
        {
            // This always records Default, where Revit resolves with the failure's current
            // resolution type as set on it.
            failure.AttemptedResolutions.Add(FailureResolutionType.Default);
            _messages.Remove(failure);
        }
    }

    public static class BuiltInFailures
    {
        public static class FamilyFailures
        {
            public static readonly FailureDefinitionId CannotMakeTypeCB = new FailureDefinitionId(new Guid("4c3b7a8e-0e52-4d0e-9a51-0a4f1f3e6c01"));
            public static readonly FailureDefinitionId CannotMakeType = new FailureDefinitionId(new Guid("4c3b7a8e-0e52-4d0e-9a51-0a4f1f3e6c02"));
            public static readonly FailureDefinitionId FamilyParameterNoExist = new FailureDefinitionId(new Guid("4c3b7a8e-0e52-4d0e-9a51-0a4f1f3e6c03"));
            public static readonly FailureDefinitionId DeletingBadFamType = new FailureDefinitionId(new Guid("4c3b7a8e-0e52-4d0e-9a51-0a4f1f3e6c04"));
            public static readonly FailureDefinitionId DeletingBadFamTypeDumped = new FailureDefinitionId(new Guid("4c3b7a8e-0e52-4d0e-9a51-0a4f1f3e6c05"));
        }

        public static class GroupFailures
        {
            public static readonly FailureDefinitionId CannotRemoveGroupMemberConstraint = new FailureDefinitionId(new Guid("4c3b7a8e-0e52-4d0e-9a51-0a4f1f3e6d01"));
            public static readonly FailureDefinitionId AtomViolationWhenMultiPlacedInstances = new FailureDefinitionId(new Guid("4c3b7a8e-0e52-4d0e-9a51-0a4f1f3e6d02"));
            public static readonly FailureDefinitionId AtomTouchedNotAllowed = new FailureDefinitionId(new Guid("4c3b7a8e-0e52-4d0e-9a51-0a4f1f3e6d03"));
            public static readonly FailureDefinitionId AtomTouchedNotAllowedDelete = new FailureDefinitionId(new Guid("4c3b7a8e-0e52-4d0e-9a51-0a4f1f3e6d04"));
        }

        public static class ConstraintFailures
        {
            public static readonly FailureDefinitionId UndeletedConstraints = new FailureDefinitionId(new Guid("4c3b7a8e-0e52-4d0e-9a51-0a4f1f3e6e01"));
        }
    }
}
