/*
 * Identifies the bindable actions whose shortcut text can be requested; Activate is the zero
 * default.
 */
namespace Tobii.EyeX.Client.Foundation.States
{
    public enum KeyBindingKey
    {
        Activate,
        Pan,
        PanStep,
        PanLock,
        Zoom,
    }
}
