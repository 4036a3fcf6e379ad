/*
 * Lets an object be handed the provider from which it obtains client state.
 */
namespace Tobii.EyeX.Client.Foundation
{
    public interface IClientStateConsumer
    {
        void SetStateProvider(IClientStateProvider stateProvider);
    }
}
