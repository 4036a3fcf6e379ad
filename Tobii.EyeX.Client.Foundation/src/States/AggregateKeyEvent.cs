/*
 * Names combined key events for activation, panning, zooming and a single button; numbering starts
 * at one, so zero matches no member.
 */
namespace Tobii.EyeX.Client.Foundation.States
{
    public enum AggregateKeyEvent
    {
        Activate = 1,
        ActivationModeOn,
        ActivationModeOff,
        PanningBegin,
        PanningEnd,
        PanningStep,
        ZoomIn,
        ZoomOut,
        PanningToggleHandsFree,
        OneButtonDown,
        OneButtonUp,
    }
}
