/*
 * Set as a CriteriaValueChecker, it never makes ElementFilterBy.Belongs refuse a criterion value.
 */
using EvriTra.Common.ValueChecking;

namespace EvriTra.BimCore.Services.Parameters.ValueChecking
{
    /// <summary>
    /// Accepts every value.
    /// </summary>
    public class EmptyValueChecker : IValueCheckForObject
    {
        public bool Check(object value) => true;
    }
}
