/*
 * Exposes editable activation and pan key bindings, a read-only keyboard control type, an
 * asynchronous reset and a change event.
 */
using System;
using System.Threading.Tasks;

namespace Tobii.EyeX.Client.Foundation.States
{
    public interface IEngineKeyBindings
    {
        string ActivationKeyBinding { get; set; }
        string PanKeyBinding { get; set; }

        KeyboardControlType KeyboardControlType { get; }
        
        Task Reset();

        event EventHandler<KeyBindingEventArgs> KeyBindingChanged;
        /// <summary>
        /// Accepts any binding key, including Pan step, Pan lock and Zoom, which have no settable
        /// property here.
        /// </summary>
        string GetKeyBindingShortcutString(KeyBindingKey keyBindingKey);
    }
}
