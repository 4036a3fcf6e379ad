/*
 * Copies X, Y and Z one to one between WPF vectors and stream engine points, with no change of
 * unit or axis.
 */
using System.Windows.Media.Media3D;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.Configuration.Common.Extensions
{
    public static class Vector3DExtensions
    {
        public static Point3 ToTetPoint(this Vector3D vector)
        {
            return new Point3(vector.X, vector.Y, vector.Z);
        }

        public static Vector3D ToVector3D(this Point3 point)
        {
            return new Vector3D(point.X, point.Y, point.Z);
        }
    }
}
