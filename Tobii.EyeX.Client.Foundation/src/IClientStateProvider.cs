/*
 * Defines an asynchronous lookup that returns a state bag for a given state path.
 */
using System.Threading.Tasks;

namespace Tobii.EyeX.Client.Foundation
{
    public interface IClientStateProvider
    {
        Task<StateBag> GetStateAsync(string statePath);
    }
}
