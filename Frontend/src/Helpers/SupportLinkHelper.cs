/*
 * The address of the support page that the error page opens.
 */
namespace Frontend.Helpers
{
    public static class SupportLinkHelper
    {
        private const string SupportLink = "https://www.tobii.com/support";

        public static string GetSupportLink()
        {
            return SupportLink;
        }
    }
}
