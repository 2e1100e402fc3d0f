using NUnit.Framework;
using UnityEngine;

/// <summary>
/// Builds the example's scene for each test and runs the start's own commands in it.
/// </summary>
public abstract class SceneFixture
{
    protected PlayerMovementScript player;

    [SetUp]
    public void BuildScene()
    {
        player = ExampleScene.Build();
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Program.Execute(line);
    }

    protected static Transform Find(string name) => GameObject.Find(name).transform;
    protected static Animator AnimatorOf(string name) => GameObject.Find(name).GetComponent<Animator>();
}
