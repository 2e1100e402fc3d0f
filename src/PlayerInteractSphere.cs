using UnityEngine;

/// <summary>
/// A trigger on one side of the player: it keeps the stone inside it and pushes that stone toward
/// this side.
/// </summary>
public class PlayerInteractSphere : MonoBehaviour
{
    // x is world x and y is world z, as PushingStone.ReceivePush reads it.
    public Vector2 pushDirection;

    private PushingStone stone;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PushingStone>() != null)
        {
            stone = other.GetComponent<PushingStone>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<PushingStone>() == stone)
        {
            stone = null;
        }
    }

    public void PushStone()
    {
        // A stone that fell or that a puzzle locked stays where it is.
        if (stone == null || stone.getGotAnimated())
            return;

        stone.ReceivePush(pushDirection);
    }
}
