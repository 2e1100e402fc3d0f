/*
 * Plays the attached PlayableDirector once both setSolved1 and setSolved2 have been called, in
 * either order, then clears both flags so another pair is needed.
 */
using UnityEngine;
using UnityEngine.Playables;

public class Puzzle2Checker : MonoBehaviour
{
    /// <summary>
    /// Calling the same setter twice still leaves the other flag false.
    /// </summary>
    bool solved1 = false;
    bool solved2 = false;

    private PlayableDirector director;

    private void Start()
    {
        director = GetComponent<PlayableDirector>();
    }

    public void setSolved1()
    {
        solved1 = true;
        checkIfAllSolved();
    }

    public void setSolved2()
    {
        solved2 = true;
        checkIfAllSolved();
    }

    private void checkIfAllSolved()
    {
        if(solved1 && solved2)
        {
            director.Play();
            solved1 = false;
            solved2 = false;
        }
    }

    private void Update()
    {
        
    }
}
