/*
 * Returns the link string for the licence agreement.
 */
namespace Frontend.Services
{
    public interface IEulaLinkManager
    {
        string GetLink();
    }
}
