/*
 * When a pushing stone enters, optionally plays its puzzle-2 completion animation, then reports to
 * the checker as part 1 or part 2 depending on isSolved1.
 */
using UnityEngine;

public class Puzzle2CorrectTrigger : MonoBehaviour
{
    public Puzzle2Checker checker;
    public bool noAnim = false;

    public bool isSolved1 = false;


    private void Start()
    {
        
    }


    private void OnTriggerEnter(Collider other)
    {

        // Check if collider is a pushable stone
        if (other.GetComponent<PushingStone>() != null)
        {
            if (noAnim == false)
            {
                other.GetComponent<PushingStone>().onPuzzle2Complete();
            }

            // Each trigger reports one side; the checker needs one trigger of each kind.
            if(isSolved1)
            {
                checker.setSolved1();
            } else
            {
                checker.setSolved2();
            }

        }
    }

    private void Update()
    {
        
    }
}
