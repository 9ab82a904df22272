using System.Collections.Generic;

namespace EvriTra.Repository.Data.Factory.Interfaces
{
    /// <summary>
    /// Builds any number of T from an argument.
    /// </summary>
    public interface IManyFactory<T, TArgument>
    {
        IEnumerable<T> Construct(TArgument argument);
    }
}
