/*
 * Records and checks licence-agreement acceptance and handles a postponed accepted flag.
 */
namespace Frontend.Services
{
    public interface IEulaRegistrator
    {
        void SetEulaAcceptedFlag();
        bool HasEulaAlreadyBeenAccepted();
        void HandlePostponedEulaAcceptedFlag();
    }
}
