using UnityEngine;

/// <summary>
/// Sits on the player's sprite beside its Animator and passes the movement script's state to it.
/// </summary>
public class PlayerAnimationSubScript : MonoBehaviour
{
    private Animator animator;
    private void Start()
    {
        animator = GetComponent<Animator>();
    }
    public void setIsRolling(bool newRolling)
    {
        animator.SetBool("isRolling", newRolling);
    }
    public void updateParameters(float speed, bool isRolling)
    {
        animator.SetFloat("speed", speed);
        animator.SetBool("isRolling", isRolling);
    }
    public void adjustRotation(float degrees)
    {
        // The roll spins the sprite about its own z axis.
        transform.Rotate(0f, 0f, degrees);
    }
}
