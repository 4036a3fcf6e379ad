/*
 * Computes the top-left, top-right and bottom-left corners of a monitor's display area in the eye
 * tracker's coordinate frame from user-entered mapping parameters. It starts from a flat rectangle
 * of the monitor's size and tilts it about the x axis. It then shifts it by the tracker-to-monitor
 * offsets adjusted by stand size, turns it by the tracker's own tilt and yaw, and finally adds the
 * pivot. Every helper returns a new DisplayArea, so the order of calls in CalculateDisplayArea
 * defines the whole transform.
 */
using System;
using System.Windows.Media.Media3D;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.Extensions;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.AdvancedMapping
{
    public static class DisplayAreaFromAdvancedMappingParametersCalculator
    {
        /// <summary>
        /// Order matters: the monitor tilts about the origin before any offset, while the tracker
        /// rotation comes after the offsets, so it turns them too. Worked case with all angles
        /// zero, width 500, height 300, offsets X 100, Y 30, Z 50 and no stand: corners start at
        /// (-250,0,0), (-250,300,0) and (250,300,0). The x move makes them -350 and 150, the y move
        /// adds 30, z becomes -50, and then the pivot is added.
        /// </summary>
        public static DisplayArea CalculateDisplayArea(AdvancedMappingParameters parameters, EyeTrackerParameters eyeTrackerParameters)
        {
            var monitorRotation = CreateRotationMatrix(parameters.MonitorXAxisRotation,
                                              Angle.Zero,
                                              Angle.Zero);

            // The tracker's X angle is negated, so the same value turns the tracker the opposite
            // way to how MonitorXAxisRotation turns the monitor; the Z angle is zero in both
            // calls.
            var eyeTrackerRotation = CreateRotationMatrix(Angle.FromDegrees(-parameters.EyeTrackerXAxisRotation.AsDegrees),
                                                 parameters.EyeTrackerYAxisRotation,
                                                 Angle.Zero);

            var displayArea = InitializeDisplayArea(parameters.MonitorWidth, parameters.MonitorHeight);
            displayArea = RotateAroundLowerLeftCorner(displayArea, monitorRotation);

            // A NaN X offset skips the sideways move and leaves the area centred in x; Y and Z get
            // no such check, so a NaN there reaches every corner.
            if (!double.IsNaN(parameters.EyeTrackerToMonitorXOffset.AsMillimeters))
            {
                displayArea = MoveInXDirection(displayArea, parameters.EyeTrackerToMonitorXOffset);
            }

            // Stand height is taken off the vertical offset and stand length is added to the depth
            // offset; for example, a Y offset of 30 mm with a 10 mm stand gives a 20 mm upward
            // move.
            displayArea = MoveInYDirection(displayArea, parameters.EyeTrackerToMonitorYOffset - eyeTrackerParameters.StandHeight);
            displayArea = MoveInZDirection(displayArea, parameters.EyeTrackerToMonitorZOffset + eyeTrackerParameters.StandLength);
            displayArea = Rotate(displayArea, eyeTrackerRotation);
            displayArea = Move(displayArea, eyeTrackerParameters.Pivot);
            
            return displayArea;
        }

        private static DisplayArea InitializeDisplayArea(Length monitorWidth, Length monitorHeight)
        {
            var point0 = new Vector3D();
            var xAxis = new Vector3D(1, 0, 0);
            var yAxis = new Vector3D(0, 1, 0);

            // Width 500 and height 300 give bottom-left (-250,0,0), top-left (-250,300,0) and
            // top-right (250,300,0): centred in x, with the bottom edge on the x axis and in the z
            // = 0 plane.
            var displayAreaBottomLeft = (point0 - xAxis*monitorWidth.AsMillimeters*0.5).ToTetPoint();
            var displayAreaTopLeft = (displayAreaBottomLeft.ToVector3D() + yAxis*monitorHeight.AsMillimeters).ToTetPoint();
            var displayAreaTopRight = (displayAreaTopLeft.ToVector3D() + xAxis*monitorWidth.AsMillimeters).ToTetPoint();

            return new DisplayArea(displayAreaTopLeft, displayAreaTopRight, displayAreaBottomLeft);
        }

        private static DisplayArea RotateAroundLowerLeftCorner(DisplayArea displayArea, Matrix3D monitorRotation)
        {
            // Bottom-left is copied, not multiplied, which matches a real rotation only because
            // monitorRotation turns about the x axis alone, where the whole bottom edge lies. At
            // 90 degrees, top-left (-250,300,0) becomes (-250,0,-300).
            var bottomLeft = displayArea.BottomLeft;
            var topLeft = Vector3D.Multiply(displayArea.TopLeft.ToVector3D(), monitorRotation).ToTetPoint();
            var topRight = Vector3D.Multiply(displayArea.TopRight.ToVector3D(), monitorRotation).ToTetPoint();

            return new DisplayArea(topLeft, topRight, bottomLeft);
        }

        private static DisplayArea Move(DisplayArea displayArea, Vector3D offset)
        {
            var bottomLeft = (displayArea.BottomLeft.ToVector3D() + offset).ToTetPoint();
            var topLeft = (displayArea.TopLeft.ToVector3D() + offset).ToTetPoint();
            var topRight = (displayArea.TopRight.ToVector3D() + offset).ToTetPoint();

            return new DisplayArea(topLeft, topRight, bottomLeft);
        }

        private static DisplayArea Move(DisplayArea displayArea, Vector3D direction, Length distance)
        {
            var bottomLeft = (displayArea.BottomLeft.ToVector3D() + direction*distance.AsMillimeters).ToTetPoint();
            var topLeft = (displayArea.TopLeft.ToVector3D() + direction*distance.AsMillimeters).ToTetPoint();
            var topRight = (displayArea.TopRight.ToVector3D() + direction*distance.AsMillimeters).ToTetPoint();

            return new DisplayArea(topLeft, topRight, bottomLeft);
        }

        private static DisplayArea Rotate(DisplayArea displayArea, Matrix3D rotationMatrix)
        {
            var bottomLeft = Vector3D.Multiply(displayArea.BottomLeft.ToVector3D(), rotationMatrix).ToTetPoint();
            var topLeft = Vector3D.Multiply(displayArea.TopLeft.ToVector3D(), rotationMatrix).ToTetPoint();
            var topRight = Vector3D.Multiply(displayArea.TopRight.ToVector3D(), rotationMatrix).ToTetPoint();

            return new DisplayArea(topLeft, topRight, bottomLeft);
        }

        private static DisplayArea MoveInXDirection(DisplayArea displayArea, Length distance)
        {
            // A positive distance moves every corner toward negative x.
            Vector3D direction = new Vector3D(-1, 0, 0);
            return Move(displayArea, direction, distance);
        }

        private static DisplayArea MoveInYDirection(DisplayArea displayArea, Length distance)
        {
            Vector3D direction = new Vector3D(0, 1, 0);
            return Move(displayArea, direction, distance);
        }

        private static DisplayArea MoveInZDirection(DisplayArea displayArea, Length distance)
        {
            // A positive distance moves every corner toward negative z.
            Vector3D direction = new Vector3D(0, 0, -1);
            return Move(displayArea, direction, distance);
        }

        /// <summary>
        /// Angles are about x, y and z, applied through WPF's row-vector Vector3D.Multiply. All
        /// zeros give the identity. With alpha at 90 degrees and the others zero, M23 is -1 and M32
        /// is 1, so (0,1,0) maps to (0,0,-1).
        /// </summary>
        private static Matrix3D CreateRotationMatrix(Angle axisRotationX, Angle axisRotationY, Angle axisRotationZ)
        {
            var alfaInRadians = axisRotationX.AsRadians;
            var betaInRadians = axisRotationY.AsRadians;
            var gammaInRadians = axisRotationZ.AsRadians;

            return new Matrix3D
            {
                M11 = Math.Cos(betaInRadians) * Math.Cos(gammaInRadians),
                M12 = -Math.Cos(betaInRadians) * Math.Sin(gammaInRadians),
                M13 = Math.Sin(betaInRadians),
                M14 = 0,

                M21 = Math.Cos(alfaInRadians) * Math.Sin(gammaInRadians) + Math.Sin(alfaInRadians) * Math.Sin(betaInRadians) * Math.Cos(gammaInRadians),
                M22 = Math.Cos(alfaInRadians) * Math.Cos(gammaInRadians) - Math.Sin(alfaInRadians) * Math.Sin(betaInRadians) * Math.Sin(gammaInRadians),
                M23 = -Math.Sin(alfaInRadians) * Math.Cos(betaInRadians),
                M24 = 0,

                M31 = Math.Sin(alfaInRadians) * Math.Sin(gammaInRadians) - Math.Cos(alfaInRadians) * Math.Sin(betaInRadians) * Math.Cos(gammaInRadians),
                M32 = Math.Sin(alfaInRadians) * Math.Cos(gammaInRadians) + Math.Cos(alfaInRadians) * Math.Sin(betaInRadians) * Math.Sin(gammaInRadians),
                M33 = Math.Cos(alfaInRadians) * Math.Cos(betaInRadians),
                M34 = 0,
            };
        }
    }
}
