/*
 * Turns stone events into Animator parameters: moving, falling with a direction, a denied-move
 * cue, reset and puzzle-complete flags. resetRock clears the moving and falling state and raises
 * isResetting, which stays set until onResetComplete lowers it.
 */
using UnityEngine;

public class StonePushAnimHelper : MonoBehaviour
{
    private Animator animator;
    /// <summary>
    /// The animator is only assigned here, so any setter called before Start runs finds it null.
    /// </summary>
    private void Start()
    {
        animator = GetComponent<Animator>();
    }
    public void setIsMoving(bool newMoving)
    {
        animator.SetBool("isMoving", newMoving);
    }
    public void startFall(StonePushFallTrigger.enFallDirection direction)
    {
        // The fall direction is stored as its enum's integer value.
        animator.SetInteger("fallDir",(int)direction);
        animator.SetBool("isFalling", true);
    }
    public void playDeniedMovement()
    {
        animator.SetBool("deniedMove",true);
    }
    public void resetRock()
    {
        animator.SetBool("isMoving", false);
        animator.SetBool("isFalling", false);
        animator.SetInteger("fallDir", 0);
        animator.SetBool("isResetting", true);
    }
    public void onResetComplete()
    {
        animator.SetBool("isResetting", false);
    }
    public void startPuzzleCompleteAnim()
    {
        animator.SetBool("isPuzzleComplete", true);
    }
    public void startPuzzle2CompleteAnim()
    {
        animator.SetBool("isPuzzle2Complete", true);
    }
}
