/*
 * Asynchronous form of IProvider, where Provide returns a task yielding T.
 */
using System.Threading.Tasks;

namespace EvriTra.Common.ValueProviders.Interfaces
{
    public interface IProviderAsync<T>
    {
        Task<T> Provide();
    }
}
