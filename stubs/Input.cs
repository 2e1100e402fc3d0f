// Stand-in for the Unity Input System's actions. Press and Release are the stand-in's own: they
// take the place of the device.
using System;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext
        {
            internal object value;

            public T ReadValue<T>() where T : struct => value is T typed ? typed : default;
        }

        private bool enabled;
        private bool pressed;

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
        public bool IsPressed() => enabled && pressed;

        public void Press(object value = null)
        {
            if (!enabled)
                return;
            pressed = true;
            performed?.Invoke(new CallbackContext { value = value });
        }

        public void Release()
        {
            if (!enabled || !pressed)
                return;
            pressed = false;
            canceled?.Invoke(new CallbackContext());
        }
    }
}
