/*
 * Moves a stone one step at a time when pushed, unless a box cast finds another stone or a blocker
 * in the way. A push runs as a coroutine held in _currentPush, which blocks overlapping pushes and
 * is cancelled by a reset or a fall. The fall, puzzle-complete and reset paths toggle the collider
 * and gotAnimated and pass on to the child StonePushAnimHelper, which plays the matching
 * animation. A reset restores the position captured in Start unless a puzzle completion has
 * cleared resetable.
 */
using System.Collections;
using UnityEngine;

public class PushingStone : MonoBehaviour
{
    public float pushDuration = 0.25f;
    public float moveDistance = 1.0f;

    // Base position to reset to
    private Vector3 initialPosition;

    private Coroutine _currentPush;
    private BoxCollider _collider;
    private Vector2 _currentDirection;

    public bool resetable = true;
    /// <summary>
    /// Set once the stone has fallen or completed a puzzle; only PlayerReset clears it again.
    /// </summary>
    private bool gotAnimated = false;

    private StonePushAnimHelper animationSubScript;

    private void Start()
    {
        initialPosition = transform.position;
        animationSubScript = GetComponentInChildren<StonePushAnimHelper>();
        _collider = GetComponent<BoxCollider>();
    }

    public void PlayerReset()
    {
        if (!resetable) { return; }

        // Stop the running push and snap back to initialPosition
        if (_currentPush != null)
        {
            StopCoroutine(_currentPush);
            _currentPush = null;
        }

        transform.position = initialPosition;
        gotAnimated = false;

        _collider.enabled = true;

        animationSubScript?.resetRock();
    }

    public void PlayerResetFinished()
    {
        animationSubScript?.onResetComplete();
    }

    public void startFall()
    {
        // _currentPush is not nulled here, so later StartPush calls return early until PlayerReset
        // clears it.
        if (_currentPush != null)
        {
            StopCoroutine(_currentPush);
        }

        animationSubScript.startFall((StonePushFallTrigger.enFallDirection) GetDirection(_currentDirection));

        _collider.enabled = false;
        gotAnimated = true;
    }

    public bool getGotAnimated()
    {
        return gotAnimated;
    }

    /// <summary>
    /// Picks the dominant axis, with ties going to x: (0.6, -0.6) gives 0 (Right) and (0.2, -0.9)
    /// gives 3 (Down). The values follow enFallDirection's order.
    /// </summary>
    public static int GetDirection(Vector2 v)
    {
        if (Mathf.Abs(v.x) >= Mathf.Abs(v.y))
        {
            return v.x < 0 ? 1 : 0;  // Right = 0, Left = 1
        }
        else
        {
            return v.y > 0 ? 2 : 3;  // Up = 2, Down = 3
        }
    }

    public void onPuzzleComplete()
    {
        resetable = false;
        gotAnimated = true;
        _collider.enabled = false;
        animationSubScript.startPuzzleCompleteAnim();
    }

    public void onPuzzle2Complete()
    {
        resetable = false;
        gotAnimated = true;
        _collider.enabled = false;
        animationSubScript.startPuzzle2CompleteAnim();
    }

    // Simple move (animates into position)
    public void ReceivePush(Vector2 direction)
    {
        StartPush(direction);
    }

    private void StartPush(Vector2 direction)
    {
        if (_currentPush != null)
            return;

        Vector3 dir3d = new Vector3(direction.x, 0, direction.y);

        // Boxcast forward to check for collisions
        if (Physics.BoxCast(transform.position + transform.TransformVector(_collider.center), _collider.size / 2, dir3d, out var hit, transform.rotation, moveDistance + 0.5f))
        {
            var pushingStone = hit.collider.GetComponent<PushingStone>();
            var stoneBlocker = hit.collider.GetComponent<StoneBlocker>();
            if (pushingStone != null || stoneBlocker != null)
            {
                DenyMovement();
                return;
            }
        }

        // Kept so startFall can choose the fall direction from the last push.
        _currentDirection = direction;
        _currentPush = StartCoroutine(SmoothPush(direction));
    }

    void DenyMovement()
    {
        animationSubScript.playDeniedMovement();
    }

    IEnumerator SmoothPush(Vector2 direction)
    {
        Vector3 moveDir = Vector3.zero;

        moveDir.x = direction.x;
        moveDir.z = direction.y;

        moveDir *= moveDistance;

        Vector3 startPos = transform.position;
        Vector3 targetPosition = startPos + moveDir;
        float elapsed = 0f;
        animationSubScript.setIsMoving(true);
        while (elapsed < pushDuration)
        {
            // SmoothStep clamps t, so an overshooting last frame stays on the target, and the
            // assignment after the loop removes any leftover drift.
            elapsed += Time.deltaTime;

            // SmoothStep interpolation for ease-in and ease-out
            float t = Mathf.SmoothStep(0f, 1f, elapsed / pushDuration);
            Vector3 newPosition = Vector3.Lerp(startPos, targetPosition, t);
            transform.position = newPosition;

            yield return null;
        }

        transform.position = targetPosition;
        _currentPush = null;
        animationSubScript.setIsMoving(false);
    }

    void Update()
    {
        
    }
}
