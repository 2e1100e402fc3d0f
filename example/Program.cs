/*
 * Runs the scene as a console program: Main builds the scene and prints it, then for each
 * non-blank input line echoes it, hands it to Execute and prints the scene again. Execute turns
 * one command into an input press or release, a message to a named object, a shift of its
 * position, or a number of frames. A failing command is printed as an error and the loop goes on,
 * and the scene is printed after it either way.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Playables;

/// <summary>
/// The start: does the engine's part. It builds the scene, then reads one command a line and
/// prints what the screen would show after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        ExampleScene.Build();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Print();
        }
    }

    /// <summary>
    /// press ACTION [x y] | release ACTION | send OBJECT METHOD [true|false] | move OBJECT x y z | wait N
    /// </summary>
    public static void Execute(string line)
    {
        // Words are split on spaces only, with empty entries dropped, so repeated spaces are
        // harmless; a line of spaces alone would leave no words[0], and Main never passes such a
        // line in.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "press":
                // A value is passed only when both numbers follow: 'press MovementAxis 1 0' gives
                // (1, 0), while 'press Push' or a lone number passes null.
                Action(words[1]).Press(words.Length > 3 ? new Vector2(Number(words[2]), Number(words[3])) : null);
                break;
            case "release":
                Action(words[1]).Release();
                break;
            case "send":
                GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? bool.Parse(words[3]) : null);
                break;
            case "move":
                GameObject.Find(words[1]).transform.localPosition += new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "wait":
                Engine.Run(int.Parse(words[1]));
                break;
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    private static InputAction Action(string name)
    {
        var actions = GameObject.Find("Player").GetComponent<PlayerMovementScript>().inputActions.DefaultPlayerMovement;
        // The action is found by its field name, case-sensitive: an unknown name makes GetField
        // return null and GetValue then throws, which Main prints as an error.
        return (InputAction)actions.GetType().GetField(name).GetValue(actions);
    }

    /// <summary>
    /// Invariant culture keeps '0.5' a half on any system locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    private static void Print()
    {
        foreach (var gameObject in Engine.objects.Where(o => o.activeSelf))
        {
            string line = $"{gameObject.name,-14} pos {gameObject.transform.position} rot {gameObject.transform.eulerAngles}";
            var animator = gameObject.GetComponent<Animator>();
            if (animator != null)
            {
                foreach (var parameter in animator.parameterValues)
                {
                    // True bools show by name and nonzero numbers as name=value with up to two
                    // decimals, such as ' speed=4'; false and zero are left out.
                    if (parameter.Value is bool set && set)
                        line += " " + parameter.Key;
                    else if (parameter.Value is int or float && Convert.ToSingle(parameter.Value) != 0f)
                        line += FormattableString.Invariant($" {parameter.Key}={parameter.Value:0.##}");
                }
            }
            if (gameObject.GetComponent<PlayableDirector>()?.state == PlayState.Playing)
                line += " playing";
            if (gameObject.GetComponent<ParticleSystem>()?.isPlaying == true)
                line += " particles";
            var player = gameObject.GetComponent<PlayerMovementScript>();
            if (player != null)
                line += $" state={player.getPlayerState()} jump={player.enterJumpCutscene()}";
            Console.WriteLine(line);
        }
        Console.WriteLine();
    }
}
