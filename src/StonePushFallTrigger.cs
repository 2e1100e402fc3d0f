/*
 * Makes any pushing stone that enters this trigger start its fall.
 */
using UnityEngine;
using UnityEngine.Playables;

public class StonePushFallTrigger : MonoBehaviour
{
    /// <summary>
    /// The order must match the values PushingStone.GetDirection returns, because they are cast
    /// straight to this type.
    /// </summary>
    public enum enFallDirection{
        Right,
        Left,
        Up,
        Down
    }

    private enFallDirection fallDirection;

    private void Start()
    {

    }


    private void OnTriggerEnter(Collider other)
    {

        // Check if collider is a pushable stone
        if (other.GetComponent<PushingStone>() != null)
        {
            other.GetComponent<PushingStone>().startFall();
        }
    }

    private void Update()
    {
        
    }
}
