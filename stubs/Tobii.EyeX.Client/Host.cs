// Stand-in for the vendor's .NET EyeX client host (Tobii.EyeX.Host): the connection to the eye-tracking
// engine. No engine runs here: the host hands out a context that is never connected.
using Tobii.EyeX.Model;

namespace Tobii.EyeX
{
    public class Host
    {
        private IContext _context;

        public IContext Context => _context ?? (_context = new EngineContext());

        public void InitializeWpfAgent()
        {
            // The vendor's WPF agent attaches gaze interaction to WPF windows; without an engine there is nothing to attach.
        }
    }

    public interface IContext
    {
    }
}
