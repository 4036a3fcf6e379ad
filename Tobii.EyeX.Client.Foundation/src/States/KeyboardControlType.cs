/*
 * Distinguishes the two keyboard control types reported by the key bindings.
 */
namespace Tobii.EyeX.Client.Foundation.States
{
    public enum KeyboardControlType
    {
        EyeXButton,
        MultiKey,
    }
}
