/*
 * Event arguments carrying the KeyBindingKey passed at construction; the property stays read-only
 * outside the class.
 */
using System;

namespace Tobii.EyeX.Client.Foundation.States
{
    public class KeyBindingEventArgs : EventArgs
    {
        public KeyBindingEventArgs(KeyBindingKey keyBindingKey)
        {
            KeyBindingKey = keyBindingKey;
        }

        public KeyBindingKey KeyBindingKey { get; private set; }
    }
}
