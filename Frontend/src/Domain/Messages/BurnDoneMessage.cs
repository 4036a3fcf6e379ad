/*
 * Tells that the engine's apply phase has completed: its result, HRESULT status, restart need and,
 * on failure, an error text.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Frontend.Domain.Messages
{
    public sealed class BurnDoneMessage
    {
        public Result Result { get; set; }
        public int Status { get; set; }
        public ApplyRestart Restart { get; set; }
        public string ErrorMessage { get; set; }
    }
}
