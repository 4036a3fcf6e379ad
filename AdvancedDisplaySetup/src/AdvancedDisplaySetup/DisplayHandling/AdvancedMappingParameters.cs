/*
 * Holds the hand-entered geometry for one monitor and eye tracker pair: three rotation angles, the
 * monitor's width and height, the tracker-to-monitor offset on three axes, and the units chosen
 * for lengths and angles. Each setter stores its value and then calls the base class's
 * NotifyPropertyChanged with a lambda naming that property. Empty hands out a new instance with
 * zero lengths and angles, degrees and centimeters. Equals and GetHashCode both cover all ten
 * values, so instances holding the same values compare equal and hash alike. Because the hash
 * changes whenever a property is set, an instance used as a dictionary key must not be changed
 * while it is stored.
 */
using System.Runtime.CompilerServices;
using Tobii.EyeX.Configuration.Common;

namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
  public class AdvancedMappingParameters : PropertyChangedBase
  {
    private Angle _monitorXAxisRotation;
    private Angle _eyeTrackerXAxisRotation;
    private Angle _eyeTrackerYAxisRotation;
    private Length _monitorWidth;
    private Length _monitorHeight;
    private Length _eyeTrackerToMonitorXOffset;
    private Length _eyeTrackerToMonitorYOffset;
    private Length _eyeTrackerToMonitorZOffset;
    private LengthUnit _selectedLengthUnit;
    private AngleUnit _selectedAngleUnit;

    /// <summary>
    /// Builds a new instance on every access, so a caller can change the result without affecting
    /// later calls to Empty.
    /// </summary>
    public static AdvancedMappingParameters Empty
    {
      get
      {
        return new AdvancedMappingParameters
               {
                   EyeTrackerToMonitorXOffset = Length.Zero,
                   EyeTrackerToMonitorYOffset = Length.Zero,
                   EyeTrackerToMonitorZOffset = Length.Zero,
                   EyeTrackerXAxisRotation = Angle.Zero,
                   EyeTrackerYAxisRotation = Angle.Zero,
                   MonitorXAxisRotation = Angle.Zero,

                   SelectedAngleUnit = AngleUnit.Degrees,
                   SelectedLengthUnit = LengthUnit.Centimeters,

                   MonitorHeight = Length.Zero,
                   MonitorWidth = Length.Zero
               };
      }
    }

    public Angle MonitorXAxisRotation
    {
      get
      {
        return _monitorXAxisRotation;
      }
      set
      {
        _monitorXAxisRotation = value;
        // The field is written before the notification, so any handler that reads the property
        // sees the new value; every setter below follows the same order.
        NotifyPropertyChanged(() => MonitorXAxisRotation);
      }
    }

    public Angle EyeTrackerXAxisRotation
    {
      get { return _eyeTrackerXAxisRotation; }
      set
      {
        _eyeTrackerXAxisRotation = value;
        NotifyPropertyChanged(() => EyeTrackerXAxisRotation);
      }
    }

    public Angle EyeTrackerYAxisRotation
    {
      get { return _eyeTrackerYAxisRotation; }
      set
      {
        _eyeTrackerYAxisRotation = value;
        NotifyPropertyChanged(() => EyeTrackerYAxisRotation);
      }
    }

    public Length MonitorWidth
    {
      get { return _monitorWidth; }
      set
      {
        _monitorWidth = value;
        NotifyPropertyChanged(() => MonitorWidth);
      }
    }

    public Length MonitorHeight
    {
      get { return _monitorHeight; }
      set
      {
        _monitorHeight = value;
        NotifyPropertyChanged(() => MonitorHeight);
      }
    }

    public Length EyeTrackerToMonitorXOffset
    {
      get { return _eyeTrackerToMonitorXOffset; }
      set
      {
        _eyeTrackerToMonitorXOffset = value;
        NotifyPropertyChanged(() => EyeTrackerToMonitorXOffset);
      }
    }

    public Length EyeTrackerToMonitorYOffset
    {
      get { return _eyeTrackerToMonitorYOffset; }
      set
      {
        _eyeTrackerToMonitorYOffset = value;
        NotifyPropertyChanged(() => EyeTrackerToMonitorYOffset);
      }
    }

    public Length EyeTrackerToMonitorZOffset
    {
      get { return _eyeTrackerToMonitorZOffset; }
      set
      {
        _eyeTrackerToMonitorZOffset = value;
        NotifyPropertyChanged(() => EyeTrackerToMonitorZOffset);
      }
    }

    public LengthUnit SelectedLengthUnit
    {
      get { return _selectedLengthUnit; }
      set
      {
        _selectedLengthUnit = value;
        NotifyPropertyChanged(() => SelectedLengthUnit);
      }
    }

    public AngleUnit SelectedAngleUnit
    {
      get { return _selectedAngleUnit; }
      set
      {
        _selectedAngleUnit = value;
        NotifyPropertyChanged(() => SelectedAngleUnit);
      }
    }

    public override int GetHashCode()
    {
      // Feeds all ten values to ComputeHash in a fixed order. The order matters because the
      // combination is not commutative. The list must keep covering every value that Equals
      // compares.
      return ComputeHash(EyeTrackerToMonitorXOffset, EyeTrackerToMonitorYOffset, EyeTrackerToMonitorZOffset,
          EyeTrackerXAxisRotation, EyeTrackerYAxisRotation, MonitorXAxisRotation, SelectedAngleUnit,
          SelectedLengthUnit, MonitorHeight, MonitorWidth);
    }

    public override bool Equals(object obj)
    {
      // Any argument that is not an AdvancedMappingParameters, including null, fails the as-cast
      // and gives false.
      var p = obj as AdvancedMappingParameters;
      if (p == null)
      {
        return false;
      }
      else if (ReferenceEquals(p, this) == true)
      {
        return true;
      }
      else
      {
        // Compares value by value with the types' inequality operators and stops at the first
        // difference. The unit choices count too, so two instances that differ only in their
        // selected units are unequal.
        if (p.EyeTrackerToMonitorXOffset != EyeTrackerToMonitorXOffset)
          return false;

        if (p.EyeTrackerToMonitorYOffset != EyeTrackerToMonitorYOffset)
          return false;

        if (p.EyeTrackerToMonitorZOffset != EyeTrackerToMonitorZOffset)
          return false;

        if (p.EyeTrackerXAxisRotation != EyeTrackerXAxisRotation)
          return false;

        if (p.EyeTrackerYAxisRotation != EyeTrackerYAxisRotation)
          return false;

        if (p.MonitorHeight != MonitorHeight)
          return false;

        if (p.MonitorWidth != MonitorWidth)
          return false;

        if (p.MonitorXAxisRotation != MonitorXAxisRotation)
          return false;

        if (p.SelectedLengthUnit != SelectedLengthUnit || p.SelectedAngleUnit != SelectedAngleUnit)
          return false;
      }

      return true;
    }

    private static int ComputeHash(params object[] objects)
    {
      // Starts at 23, then for each value multiplies the running result by 37 and adds that
      // value's hash; in the default unchecked context the int wraps on overflow. Example with two
      // values hashing to 1 and 2: 23*37+1 = 852, then 852*37+2 = 31526.
      int result = 23;
      foreach (var obj in objects)
      {
        result = (result * 37) + obj.GetHashCode();
      }
      return result;
    }
  }
}
