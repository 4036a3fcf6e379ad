/*
 * Value type for a tracker's mounting geometry: a pivot point plus the stand's height and length,
 * compared by value.
 */
using System.Windows.Media.Media3D;

namespace Tobii.EyeX.AdvancedDisplaySetup
{
    public struct EyeTrackerParameters
    {
        public Vector3D Pivot { get; set; }
        public Length StandHeight { get; set; }
        public Length StandLength { get; set; }


        public static bool operator ==(EyeTrackerParameters measures1, EyeTrackerParameters measures2)
        {
            return measures1.Equals(measures2);
        }

        public static bool operator !=(EyeTrackerParameters measures1, EyeTrackerParameters measures2)
        {
            return !measures1.Equals(measures2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return obj is EyeTrackerParameters && Equals((EyeTrackerParameters) obj);
        }

        /// <summary>
        /// Pivot uses Vector3D equality. The lengths use Length's ==, which treats two nulls as
        /// equal and otherwise compares through Length.Equals.
        /// </summary>
        public bool Equals(EyeTrackerParameters other)
        {
            return Pivot.Equals(other.Pivot) && StandHeight == other.StandHeight &&
                   StandLength == other.StandLength;
        }

        /// <summary>
        /// Length is a class, so a default struct has null lengths. Those add 0 to the hash instead
        /// of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Pivot.GetHashCode();
                hashCode = (hashCode*397) ^ (StandHeight?.GetHashCode() ?? 0);
                hashCode = (hashCode*397) ^ (StandLength?.GetHashCode() ?? 0);
                return hashCode;
            }
        }
    }
}
