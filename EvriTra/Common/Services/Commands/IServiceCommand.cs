using System;
using System.Collections.Generic;

namespace EvriTra.Common.Services.Commands
{
    /// <summary>
    /// A unit of work run with arguments; it gives its result and the errors it met (null when
    /// none).
    /// </summary>
    public interface IServiceCommand<TArgs, TResult> : IDisposable
    {
        TResult Execute(TArgs args, out ICollection<string> errors);
    }
}
