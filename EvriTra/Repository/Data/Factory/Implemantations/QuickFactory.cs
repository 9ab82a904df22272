/*
 * Adapts a delegate to IFactory<T, TArgument>: Construct passes its argument to the stored
 * function and returns what that function returns.
 */
using System;
using EvriTra.Repository.Data.Factory.Interfaces;

namespace EvriTra.Repository.Data.Factory.Implemantations
{
    /// <summary>
    /// A factory given by a function.
    /// </summary>
    public class QuickFactory<T, TArgument> : IFactory<T, TArgument>
    {
        private readonly Func<TArgument, T> _construct;

        public QuickFactory(Func<TArgument, T> construct)
        {
            // A null delegate is rejected here, so Construct never needs to check it.
            _construct = construct ?? throw new ArgumentNullException(nameof(construct));
        }

        public T Construct(TArgument argument) => _construct(argument);
    }
}
