/*
 * Passes Unity's mouse down and up callbacks on this object to InputManager, together with the
 * GameObject, so the manager knows which object was pressed.
 */
using UnityEngine;

namespace LorvaTor
{
    public abstract class InputBehaviour : LifeCycleAttacher
    {

        protected override int GetExecutionOrder()
        {
            return -2999;
        }
        public void OnMouseDown()
        {
            InputManager.OnMouse_Down(gameObject);
        }

        public void OnMouseUp()
        {
            InputManager.OnMouse_Up(gameObject);
        }
    }
}
