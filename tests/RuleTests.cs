/*
 * Checks the stone-pushing and player rules by feeding command lines to the program in the example
 * scene, which the fixture rebuilds before each test. Each test then asserts on stone positions,
 * animator flags or the player state.
 */
using NUnit.Framework;
using UnityEngine;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : SceneFixture
{
    /// <summary>
    /// Index 0 is +x, 1 is -x, 2 is +y and 3 is -y; when the magnitudes of x and y are equal, the
    /// horizontal index is expected, so (1,1) gives 0.
    /// </summary>
    [TestCase(1f, 0f, 0)]
    [TestCase(-1f, 0f, 1)]
    [TestCase(0f, 1f, 2)]
    [TestCase(0f, -1f, 3)]
    [TestCase(1f, 1f, 0)]
    [TestCase(-1f, -1f, 1)]
    public void GetDirectionPicksTheSideAndGivesTiesToTheHorizontal(float x, float y, int direction)
    {
        Assert.That(PushingStone.GetDirection(new Vector2(x, y)), Is.EqualTo(direction));
    }

    [Test]
    public void AStoneDeniesAPushButAPlainColliderDoesNot()
    {
        // A plain BoxCollider placed at x 3.5; the assertion below still expects StoneA to reach x
        // 3.
        new GameObject("Crate").AddComponent<BoxCollider>().transform.position = new Vector3(3.5f, 0f, 0f);
        Run("press MovementAxis 1 0", "wait 10", "release MovementAxis", "press Push", "wait 14");
        Assert.That(Find("StoneA").position.x, Is.EqualTo(3f));

        Find("Player").position = new Vector3(3f, 0f, -2f);
        Run("press MovementAxis -1 0", "wait 1", "release MovementAxis", "press Push");
        // The deniedMove flag is read right after the press, before any wait.
        Assert.That(AnimatorOf("StoneE").GetBool("deniedMove"));
        Run("wait 14");
        Assert.That(Find("StoneE").position.x, Is.EqualTo(2f));
    }

    [Test]
    public void GoalsWithNoAnimLeaveTheStoneFree()
    {
        GameObject.Find("Goal").GetComponent<PushingStoneCorrectTrigger>().noAnim = true;
        GameObject.Find("Puzzle2Goal1").GetComponent<Puzzle2CorrectTrigger>().noAnim = true;
        Find("StoneC").position = Find("Goal").position;
        Find("StoneD").position = Find("Puzzle2Goal1").position;
        Run("wait 1");
        Assert.That(GameObject.Find("Bridge"), Is.Not.Null);
        // After the reset, both stones are expected back at their z positions and the puzzle-2
        // flag cleared.
        Run("press Reset", "wait 60");
        Assert.That(Find("StoneC").position.z, Is.EqualTo(2f));
        Assert.That(Find("StoneD").position.z, Is.EqualTo(-2f));
        Assert.That(AnimatorOf("StoneD").GetBool("isPuzzle2Complete"), Is.False);
    }

    [Test]
    public void PushOnlyWhileWalkingAndResetHoldsAgainstSprint()
    {
        Run("send Player unlockRoll", "press MovementAxis 1 0", "wait 10", "release MovementAxis", "press Sprint", "press Push", "wait 14");
        Assert.That(Find("StoneA").position.x, Is.EqualTo(2f));
        // Sprint is released and pressed again while resetting, and the Reset state must still
        // hold.
        Run("press Reset", "release Sprint", "press Sprint");
        Assert.That(player.getPlayerState(), Is.EqualTo(PlayerMovementScript.enPlayerState.Reset));
    }
}
