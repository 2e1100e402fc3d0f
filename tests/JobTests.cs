/*
 * Plays the example scene through the console's own command strings and checks what follows:
 * walking and turning, pushing and denial, falling off the edge, the goal and gate, the two-goal
 * puzzle, reset, rolling, cutscenes, jumping and the camera. Each test issues commands with Run
 * and reads positions, Animator parameters, timeline or player state back. Timing rests on the
 * 0.02 s frame, so 'wait 50' is one second.
 */
using NUnit.Framework;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Each job of ../shared/JOBS.md, run in the example's scene on the start's own commands.
/// </summary>
public class JobTests : SceneFixture
{
    [Test]
    public void WalkMovesFourUnitsASecondTurnsAndStopsOnRelease()
    {
        // At 4 units a second the player covers 0.08 units a frame, so 50 frames end at x 4, and
        // releasing stops it at once.
        Run("press MovementAxis 1 0", "wait 50");
        Assert.That(Find("Player").position.x, Is.EqualTo(4f).Within(0.001f));
        Assert.That(AnimatorOf("Sprite").GetFloat("speed"), Is.EqualTo(4f).Within(0.001f));
        Run("release MovementAxis", "wait 10");
        Assert.That(Find("Player").position.x, Is.EqualTo(4f).Within(0.001f));
        Run("press MovementAxis -1 0", "wait 5");
        Assert.That(Find("SpriteParent").eulerAngles.y, Is.EqualTo(180f).Within(0.001f));
    }

    [Test]
    public void PushSlidesTheStoneOneUnitAndTheBlockerDeniesTheNext()
    {
        // Ten frames east put the player at x 0.8 and the right sphere's box at 1.3 to 1.8, over
        // StoneA's 1.5 to 2.5, so Push has a stone to move.
        Run("press MovementAxis 1 0", "wait 10", "release MovementAxis", "press Push", "wait 1");
        Assert.That(AnimatorOf("StoneA").GetBool("isMoving"));
        Run("wait 13");
        Assert.That(Find("StoneA").position.x, Is.EqualTo(3f));
        Assert.That(AnimatorOf("StoneA").GetBool("isMoving"), Is.False);
        // Thirteen more frames take the sphere to 2.59, back over the stone now at 3; deniedMove
        // rises as soon as Push is pressed and is gone one frame later.
        Run("press MovementAxis 1 0", "wait 13", "release MovementAxis", "press Push");
        Assert.That(AnimatorOf("StoneA").GetBool("deniedMove"));
        Run("wait 1");
        Assert.That(AnimatorOf("StoneA").GetBool("deniedMove"), Is.False);
        Run("wait 14");
        Assert.That(Find("StoneA").position.x, Is.EqualTo(3f));
    }

    [Test]
    public void FallStopsTheStoneTippedTowardItsLastPush()
    {
        Run("press MovementAxis -1 0", "wait 10", "release MovementAxis", "press Push", "wait 14");
        float stoppedAt = Find("StoneB").position.x;
        // StoneB never reaches x -3: it stops partway, falling, with its collider off, and a
        // further push leaves it there.
        Assert.That(stoppedAt, Is.GreaterThan(-3f).And.LessThan(-2f));
        Assert.That(AnimatorOf("StoneB").GetBool("isFalling"));
        Assert.That(AnimatorOf("StoneB").GetInteger("fallDir"), Is.EqualTo(1));
        Assert.That(Find("StoneB").GetComponent<BoxCollider>().enabled, Is.False);
        Run("press Push", "wait 14");
        Assert.That(Find("StoneB").position.x, Is.EqualTo(stoppedAt));
    }

    [Test]
    public void GoalLocksTheStoneAndSwapsTheGateForTheBridge()
    {
        Assert.That(GameObject.Find("Goal").GetComponent<ParticleSystem>().isPlaying);
        Run("press MovementAxis 0 1", "wait 10", "release MovementAxis", "press Push", "wait 14");
        Assert.That(AnimatorOf("StoneC").GetBool("isPuzzleComplete"));
        // Destroyed objects leave the scene, so Find returns null for them, while the Bridge is
        // now active.
        Assert.That(GameObject.Find("Gate"), Is.Null);
        Assert.That(GameObject.Find("Goal"), Is.Null);
        Assert.That(GameObject.Find("Bridge"), Is.Not.Null);
        Run("press Reset", "wait 60");
        Assert.That(Find("StoneC").position.z, Is.EqualTo(3f));
    }

    [Test]
    public void Puzzle2PlaysOnlyOnceBothGoalsHoldAStone()
    {
        var director = GameObject.Find("Puzzle2Checker").GetComponent<PlayableDirector>();
        Run("press MovementAxis 0 -1", "wait 10", "release MovementAxis", "press Push", "wait 14");
        Assert.That(director.state, Is.EqualTo(PlayState.Paused));
        // From z -0.8, 25 frames east reach x 2 and one frame south reaches z -0.88, which puts
        // the down sphere at z -1.63, over StoneE at z -2.
        Run("press MovementAxis 1 0", "wait 25", "release MovementAxis", "press MovementAxis 0 -1", "wait 1",
            "release MovementAxis", "press Push", "wait 14");
        Assert.That(director.state, Is.EqualTo(PlayState.Playing));
        Assert.That(AnimatorOf("StoneD").GetBool("isPuzzle2Complete"));
        Assert.That(AnimatorOf("StoneE").GetBool("isPuzzle2Complete"));
    }

    [Test]
    public void ResetReturnsThePlayerToTheCheckpointAndTheStonesToTheirStart()
    {
        Run("press MovementAxis -1 0", "wait 10", "release MovementAxis", "press Push", "wait 14",
            "press Reset", "press MovementAxis 0 1", "wait 25");
        // Twenty-five frames after Reset the timeline has not sent triggerReset yet, and movement
        // input does nothing meanwhile.
        Assert.That(player.getPlayerState(), Is.EqualTo(PlayerMovementScript.enPlayerState.Reset));
        Assert.That(Find("Player").position.z, Is.EqualTo(0f));
        // The 26th frame moves the player to the RespawnPoint at x -1 and puts StoneB back at its
        // start.
        Run("release MovementAxis", "wait 1");
        Assert.That(Find("Player").position, Is.EqualTo(Find("RespawnPoint").position));
        Assert.That(GameObject.Find("Player").GetComponent<Rigidbody>().linearVelocity, Is.EqualTo(Vector3.zero));
        Assert.That(Find("StoneB").position.x, Is.EqualTo(-2f));
        Assert.That(Find("StoneB").GetComponent<BoxCollider>().enabled);
        Assert.That(AnimatorOf("StoneB").GetBool("isResetting"));
        Run("wait 1");
        Assert.That(AnimatorOf("StoneB").GetBool("isResetting"), Is.False);
        // The reset timeline is over after 30 more frames; pressing Reset during a cutscene leaves
        // the state unchanged.
        Run("wait 30", "send Player enterCutscene", "press Reset");
        Assert.That(player.getPlayerState(), Is.EqualTo(PlayerMovementScript.enPlayerState.Cutscene));
    }

    [Test]
    public void RollAfterUnlockRollIsFasterAndSpinsTheSprite()
    {
        // Before unlockRoll, Sprint moves no faster than walking; afterwards rolling covers 7
        // units in the second.
        Run("press MovementAxis 1 0", "press Sprint", "wait 50");
        Assert.That(Find("Player").position.x, Is.EqualTo(4f).Within(0.001f));
        Run("release Sprint", "send Player unlockRoll", "press Sprint", "wait 50");
        Assert.That(Find("Player").position.x, Is.EqualTo(11f).Within(0.001f));
        Assert.That(AnimatorOf("Sprite").GetBool("isRolling"));
        // The sprite has turned 3.6 × 48.8 = 175.68 degrees backwards about z, which reads as
        // 184.32.
        Assert.That(Find("Sprite").eulerAngles.z, Is.EqualTo(360f - 3.6f * 48.8f).Within(0.01f));
        Run("release Sprint", "wait 50");
        Assert.That(Find("Player").position.x, Is.EqualTo(15f).Within(0.001f));
        Assert.That(AnimatorOf("Sprite").GetBool("isRolling"), Is.False);
    }

    [Test]
    public void CutsceneHoldsThePlayerAndExitWalksOrRolls()
    {
        Run("send Player playerSetContinousRoll true", "send Player enterCutscene", "press MovementAxis 1 0", "wait 10");
        Assert.That(Find("Player").position.x, Is.EqualTo(0f));
        Assert.That(Find("Sprite").eulerAngles.z, Is.EqualTo(0f));
        // The roll set before entering the cutscene left the sprite still, while this one, set
        // inside it, spins it 3.6 degrees a frame: 36 degrees back in 10 frames, shown as 324.
        Run("send Player playerSetContinousRoll true", "wait 10", "send Player playerSetContinousRoll false");
        Assert.That(Find("Sprite").eulerAngles.z, Is.EqualTo(324f).Within(0.01f));
        Run("send Player exitCutscene", "wait 10");
        Assert.That(Find("Player").position.x, Is.EqualTo(0.8f).Within(0.001f));
        // With roll unlocked and Sprint held, leaving the cutscene goes straight to Rolling.
        Run("send Player unlockRoll", "send Player enterCutscene", "press Sprint", "send Player exitCutscene");
        Assert.That(player.getPlayerState(), Is.EqualTo(PlayerMovementScript.enPlayerState.Rolling));
    }

    [Test]
    public void JumpIsHeldUntilReleased()
    {
        Run("press Jump");
        Assert.That(player.enterJumpCutscene());
        // The jump flag follows the held button with no frame run in between.
        Run("release Jump");
        Assert.That(player.enterJumpCutscene(), Is.False);
    }

    [Test]
    public void CameraEasesBackAfterAnOffset()
    {
        // One frame closes a tenth of the one-unit offset.
        Run("move Camera 1 0 0", "wait 1");
        Assert.That(Find("Camera").localPosition.x, Is.EqualTo(0.9f).Within(0.001f));
        Run("wait 60");
        Assert.That(Find("Camera").localPosition.x, Is.EqualTo(0f).Within(0.01f));
    }
}
