/*
 * Relays press and release calls for a GameObject to all subscribers of the matching static event.
 */
using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Presses on InputBehaviours, passed on to listeners.
    /// </summary>
    public static class InputManager
    {
        public delegate void MouseDownListener(GameObject i_GameObject);
        /// <summary>
        /// Starting each event with an empty handler lets OnMouse_Down and OnMouse_Up raise it with
        /// no null check, even with no subscribers.
        /// </summary>
        public static event MouseDownListener MouseDownListeners = (i_GameObject) => { };

        public delegate void MouseUpListener(GameObject i_GameObject);
        public static event MouseUpListener MouseUpListeners = (i_GameObject) => { };

        public static void OnMouse_Down(GameObject i_GameObject)
        {
            MouseDownListeners(i_GameObject);
        }

        public static void OnMouse_Up(GameObject i_GameObject)
        {
            MouseUpListeners(i_GameObject);
        }
    }
}
