namespace Tobii.EyeX.Client.Foundation
{
    /// <summary>
    /// The state values found under a state path, as returned by <see cref="IClientStateProvider.GetStateAsync"/>.
    /// </summary>
    public class StateBag
    {
    }
}
