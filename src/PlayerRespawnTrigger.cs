/*
 * When a collider carrying PlayerMovementScript enters, hands it respawnPos's world position as
 * its next reset point; an unset respawnPos does nothing.
 */
using UnityEngine;

public class PlayerRespawnTrigger : MonoBehaviour
{
    public GameObject respawnPos;

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerMovementScript>() != null)
        {
            if (respawnPos != null)
            {
                // Set player pos
                other.GetComponent<PlayerMovementScript>().playerSetNextResetPos(respawnPos.transform.position);
            }

        }
    }
}
