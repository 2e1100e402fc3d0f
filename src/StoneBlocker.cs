using UnityEngine;

/// <summary>
/// Marker component: PushingStone refuses to move into any collider that carries it.
/// </summary>
public class StoneBlocker : MonoBehaviour
{
    // Immovable object that can be checked for inside the PushingStone script
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
