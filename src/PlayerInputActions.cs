/*
 * Groups the player's five input actions so they can be turned on or off together; the console's
 * press and release commands find these fields by name, so a renamed field changes the command
 * word.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The player's input actions, as the Input System generates them from the action asset.
/// </summary>
public class PlayerInputActions
{
    public DefaultPlayerMovementActions DefaultPlayerMovement = new DefaultPlayerMovementActions();

    public class DefaultPlayerMovementActions
    {
        public InputAction MovementAxis = new InputAction();
        public InputAction Push = new InputAction();
        public InputAction Sprint = new InputAction();
        public InputAction Jump = new InputAction();
        public InputAction Reset = new InputAction();

        /// <summary>
        /// Rebuilt on each read from the current fields.
        /// </summary>
        private InputAction[] all => new[] { MovementAxis, Push, Sprint, Jump, Reset };

        public void Enable()
        {
            foreach (var action in all)
                action.Enable();
        }

        public void Disable()
        {
            foreach (var action in all)
                action.Disable();
        }
    }
}
