/*
 * Describes an eye tracker's mounting geometry: guide count, tracker width, total width, mounting
 * angle, and internal and external offset vectors. EyeTrackerStaticSpecificationsProvider maps
 * known model names to one of two fixed specification objects, for trackers that do not report
 * their geometry. Its static GetTotalWidth computes the total width when the specifications are
 * read from the tracker itself. Unknown or empty model names give null, which callers must handle.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using Tobii.EyeX.Configuration.Common;

namespace Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection {
  /// <summary>
  /// All values are set once in the constructor and cannot be changed afterwards.
  /// </summary>
  public class EyeTrackerSpecifications {
    public EyeTrackerSpecifications(NumberOfGuides numberOfGuides, double eyeTrackerWidth, double totalWidth,
      Angle mountingAngle, Vector3D internalOffset, Vector3D externalOffset) {

      NumberOfGuides = numberOfGuides;
      EyeTrackerWidth = eyeTrackerWidth;
      TotalWidth = totalWidth;
      MountingAngle = mountingAngle;
      InternalOffset = internalOffset;
      ExternalOffset = externalOffset;
    }

    public NumberOfGuides NumberOfGuides { get; private set; }

    public double EyeTrackerWidth { get; private set; }

    public double TotalWidth { get; private set; }

    public Angle MountingAngle { get; private set; }

    public Vector3D InternalOffset { get; private set; }

    public Vector3D ExternalOffset { get; private set; }
  }

  public class EyeTrackerStaticSpecificationsProvider : IEyeTrackerSpecificationsProvider {

    public static double GetTotalWidth(string modelName, NumberOfGuides numberOfGuides, double eyeTrackerWidth) {

      // With no guide or one guide, the total width equals the tracker width. For any other guide
      // count, the model name decides: listed small models keep their width, listed large models
      // get G6LargeTotalWidth, and every other model gets H5TotalWidth. Example: a two-guide
      // tracker 250 wide whose model is in neither list returns 320.
      if (numberOfGuides == NumberOfGuides.NoGuides || numberOfGuides == NumberOfGuides.OneGuide) {
        return eyeTrackerWidth;
      }

      // Model names are matched exactly, with the ordinal, case-sensitive comparison of
      // List.Contains.
      if (G6SmallModelNames.Contains(modelName))
        return eyeTrackerWidth;

      if (G6LargeModelNames.Contains(modelName))
        return G6LargeTotalWidth;

      return H5TotalWidth;
    }

    private const double H5TotalWidth = 320;
    private const double G6LargeTotalWidth = 332;

    public static readonly List<string> G6SmallModelNames = new List<string> { "IS4_P2_Base", "IS4_Alpha_Base", "ISeries_Eyetracker", "IS4_Base", "IS4_Base_Evalkit", "IS4_Beta_Base", "201" };
    public static readonly List<string> G6LargeModelNames = new List<string> { "IS4_Alpha_Large", "IS4_Large", "IS4_Large_Peripheral" };

    public static readonly ICollection<string> H5ModelNames = new List<string> { "EyeX_Controller", "SteelSeries_Sentry" };

    /// <summary>
    /// This refers to G5 eye trackers with one guide
    /// </summary>
    public static readonly EyeTrackerSpecifications G5CloseSpecifications = new EyeTrackerSpecifications(
      NumberOfGuides.OneGuide, 184, 184,
      Angle.FromDegrees(20),
      new Vector3D(0, 0, -14.730),
      new Vector3D(0, -13.42, 2)
      );

    /// <summary>
    /// This refers to G5 eye trackers with two guides
    /// </summary>
    public static readonly EyeTrackerSpecifications G5LargeSpecifications = new EyeTrackerSpecifications(
      NumberOfGuides.TwoGuides, 252, 400,
      Angle.FromDegrees(20),
      new Vector3D(0, 0, -14.730),
      new Vector3D(0, -13.42, 2)
      );

    /// <summary>
    /// Each of the two specification instances is shared by several model names. Keys are matched
    /// exactly by the dictionary's default ordinal comparer.
    /// </summary>
    private static readonly Dictionary<string, EyeTrackerSpecifications> ModelSpecificationsDictionary = new Dictionary<string, EyeTrackerSpecifications> {
      { "REX_Dev_Laptop", G5CloseSpecifications},
      { "REX_Laptop", G5CloseSpecifications},
      { "X2-30_Compact", G5CloseSpecifications},
      { "X2-60_Compact", G5CloseSpecifications},
      { "REX_Dev_Desktop", G5LargeSpecifications},
      { "REX_Desktop", G5LargeSpecifications},
      { "X2-30_Wide", G5LargeSpecifications},
      { "X2-60_Wide", G5LargeSpecifications},
      { "PCEye_Go", G5CloseSpecifications},
      { "I-Series", G5CloseSpecifications},
    };

    public EyeTrackerSpecifications GetSpecifications(string eyeTrackerModelHint) {
      // Null or empty hints return null up front, since TryGetValue throws on a null key.
      if (string.IsNullOrEmpty(eyeTrackerModelHint)) {
        return null;
      }

      EyeTrackerSpecifications result;
      // Any model missing from the table also gives null, so DetectEyeTrackers can end up storing
      // null specifications.
      if (!ModelSpecificationsDictionary.TryGetValue(eyeTrackerModelHint, out result)) {
        return null;
      }

      return result;
    }
  }
}
