using System.Collections.Generic;
using System.Linq;
using Tobii.EyeX.Configuration.Common.EyeTrackerConnection;

namespace Tobii.EyeX.AdvancedDisplaySetup.StreamEngine
{
    /// <summary>
    /// The licence keys this program opens eye trackers with. It holds none, so what needs a licence is refused.
    /// </summary>
    public class AdvancedDisplaySetupLicenseKeyProvider : ILicenseKeyProvider
    {
        public IEnumerable<string> GetLicenseKeys()
        {
            return Enumerable.Empty<string>();
        }
    }
}
