/*
 * Holds fixed view data for one display device: its normalized bounds, aspect ratio, display name,
 * instance id and its own copy of the screen list. Equality and hashing use only the instance id.
 * Two view infos for the same device therefore match even if their bounds or screens differ.
 */
using System.Collections.Generic;
using System.Windows;
using Tobii.EyeX.Configuration.Common.DisplayHandling;

namespace Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling
{
  public class DisplayDeviceViewInfo
  {
    public DisplayDeviceViewInfo(Rect normalizedBounds, AspectRatio aspectRatio, string presentationName, string displayDeviceInstanceId, IEnumerable<IScreen> monitors)
    {
      NormalizedBounds = normalizedBounds;
      AspectRatio = aspectRatio;
      PresentationName = presentationName;
      DisplayDeviceInstanceId = displayDeviceInstanceId;
      // Copies the incoming sequence into a new list, so later changes to the caller's collection
      // do not show up here.
      Monitors = new List<IScreen>(monitors);
    }

    public Rect NormalizedBounds { get; private set; }

    public AspectRatio AspectRatio { get; private set; }

    public string PresentationName { get; private set; }

    public string DisplayDeviceInstanceId { get; private set; }

    public IEnumerable<IScreen> Monitors { get; private set; }
    
    public bool Equals(DisplayDeviceViewInfo other)
    {
      // Instance ids are compared with string.Equals, which is ordinal and case-sensitive.
      return other != null && DisplayDeviceInstanceId.Equals(other.DisplayDeviceInstanceId);
    }
   
    public override bool Equals(object obj)
    {
      return Equals(obj as DisplayDeviceViewInfo);
    }

    public override int GetHashCode()
    {
      // A null id hashes to 0 instead of calling GetHashCode on null.
      if (DisplayDeviceInstanceId == null)
      {
        return 0;
      }

      return DisplayDeviceInstanceId.GetHashCode();
    }
  }
}
