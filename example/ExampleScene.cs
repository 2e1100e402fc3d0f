/*
 * Assembles the playable scene in code: a player with a body, reset timeline, movement script,
 * sprite, side triggers and camera, then the stones, triggers and puzzle objects around the
 * origin. Every object comes from Create, which sets a local position under an optional parent,
 * and the other helpers add trigger boxes or a stone's collider, Animator behaviours and scripts
 * on top. Build empties the engine first and runs zero frames last, so Start has run on each
 * active component before the movement script is returned.
 */
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Builds the scene in code, as the engine would load it. The player starts at the origin, facing
/// stones on each side:
/// east StoneA, then a StoneBlocker; west, past the Checkpoint, StoneB at a fall edge; north StoneC
/// before the Goal, its Gate and the hidden Bridge; south StoneD and StoneE above the two puzzle 2
/// goals.
/// </summary>
public static class ExampleScene
{
    public static PlayerMovementScript Build()
    {
        // Clearing the objects, coroutines, started set and trigger pairs keeps a second Build
        // from adding to the last scene's objects.
        Engine.NewScene();

        var player = Create("Player", null, 0f, 0f, 0f);
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1f, 0.8f);
        var resetTimeline = player.AddComponent<PlayableDirector>();
        // The timeline is one second long: triggerReset lands at 0.5 s and OnResetEnd at 1 s, and
        // with 0.02 s frames the tests see the respawn on the 26th frame after Reset.
        resetTimeline.duration = 1;
        resetTimeline.AddSignal(0.5, player, "triggerReset");
        resetTimeline.AddSignal(1, player, "OnResetEnd");
        var movement = player.AddComponent<PlayerMovementScript>();
        movement.spriteParent = Create("SpriteParent", player, 0f, 0f, 0f).transform;
        var sprite = Create("Sprite", movement.spriteParent.gameObject, 0f, 0f, 0f);
        sprite.AddComponent<Animator>();
        sprite.AddComponent<PlayerAnimationSubScript>();
        // Each sphere sits 0.75 units out on its side, and its pushDirection is that side's unit
        // step in (x, z): RightSphere at local (0.75, 0, 0) pushes (1, 0).
        movement.rightSphere = Sphere("RightSphere", player, 1f, 0f);
        movement.leftSphere = Sphere("LeftSphere", player, -1f, 0f);
        movement.upSphere = Sphere("UpSphere", player, 0f, 1f);
        movement.downSphere = Sphere("DownSphere", player, 0f, -1f);
        Create("Camera", player, 0f, 5f, -6f).AddComponent<CamDamp>();

        Stone("StoneA", 2f, 0f);
        var blocker = Create("Blocker", null, 5f, 0f, 0f);
        blocker.AddComponent<BoxCollider>();
        blocker.AddComponent<StoneBlocker>();

        var checkpoint = Trigger<PlayerRespawnTrigger>("Checkpoint", -1f, 0f);
        checkpoint.respawnPos = Create("RespawnPoint", checkpoint.gameObject, 0f, 0f, 0f);
        Stone("StoneB", -2f, 0f);
        // The Edge lies one unit past StoneB, so a westward push carries StoneB onto it; the tests
        // expect the stone to stop between x -3 and -2.
        Trigger<StonePushFallTrigger>("Edge", -3f, 0f);

        Stone("StoneC", 0f, 2f);
        var goal = Trigger<PushingStoneCorrectTrigger>("Goal", 0f, 3f);
        goal.startParticle = goal.gameObject.AddComponent<ParticleSystem>();
        goal.removeObject = Create("Gate", null, 0f, 0f, 4f);
        goal.spawnObject = Create("Bridge", null, 0f, 0f, 5f);
        // While inactive, the Bridge is skipped by GameObject.Find and gets no messages from the
        // frame loop until it is turned on.
        goal.spawnObject.SetActive(false);

        var checkerObject = Create("Puzzle2Checker", null, 1f, 0f, -4f);
        var cutscene = checkerObject.AddComponent<PlayableDirector>();
        cutscene.duration = 2;
        cutscene.AddSignal(0, player, "enterCutscene");
        cutscene.AddSignal(2, player, "exitCutscene");
        var checker = checkerObject.AddComponent<Puzzle2Checker>();
        Stone("StoneD", 0f, -2f);
        Stone("StoneE", 2f, -2f);
        var goal1 = Trigger<Puzzle2CorrectTrigger>("Puzzle2Goal1", 0f, -3f);
        goal1.checker = checker;
        goal1.isSolved1 = true;
        Trigger<Puzzle2CorrectTrigger>("Puzzle2Goal2", 2f, -3f).checker = checker;

        Engine.Run(0);
        return movement;
    }

    private static GameObject Create(string name, GameObject parent, float x, float y, float z)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    private static PlayerInteractSphere Sphere(string name, GameObject player, float x, float z)
    {
        var sphere = Trigger<PlayerInteractSphere>(name, 0f, 0f);
        sphere.transform.parent = player.transform;
        // Trigger made this box at the origin with no parent, so the local position set after
        // reparenting is its offset from the player.
        sphere.transform.localPosition = new Vector3(0.75f * x, 0f, 0.75f * z);
        sphere.pushDirection = new Vector2(x, z);
        return sphere;
    }

    private static T Trigger<T>(string name, float x, float z) where T : MonoBehaviour, new()
    {
        var gameObject = Create(name, null, x, 0f, z);
        var box = gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.5f, 1f, 0.5f);
        return gameObject.AddComponent<T>();
    }

    private static void Stone(string name, float x, float z)
    {
        var stone = Create(name, null, x, 0f, z);
        stone.AddComponent<BoxCollider>();
        var animator = stone.AddComponent<Animator>();
        animator.AddBehaviour("deniedMove", new StoneResetFlagOnMovementDenied());
        animator.AddBehaviour("isResetting", new StoneClearResetOnIdle());
        animator.AddBehaviour("isFalling", new StoneClearResetFallbackOnFall());
        stone.AddComponent<StonePushAnimHelper>();
        stone.AddComponent<PushingStone>();
    }
}
