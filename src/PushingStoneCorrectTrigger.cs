using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Goal tile: a stone entering it removes one object, shows another and then destroys this trigger.
/// </summary>
public class PushingStoneCorrectTrigger : MonoBehaviour
{
    public GameObject removeObject;             // Object to remove
    public GameObject spawnObject;            // Object to spawn
    public Transform particleSpawnTransform;     // Where the particle system spawns
    public ParticleSystem startParticle;     // (Optional) Particle system to display

    public bool noAnim = false;

    private void Start()
    {
        if (startParticle != null)
        {
            startParticle.Play();
        }
    }

    private void OnTriggerEnter(Collider other)
    {

        // Check if collider is a pushable stone
        if (other.GetComponent<PushingStone>() != null)
        {
            // With noAnim set, the stone keeps its state and stays resettable.
            if(noAnim == false)
            {
                other.GetComponent<PushingStone>().onPuzzleComplete();
            }

            OnPuzzleComplete();
        }
    }

    // Handle what happens on trigger
    private void OnPuzzleComplete()
    {
        Destroy(removeObject);
        UnhideSpawnObject();
    }

    private void UnhideSpawnObject()
    {
        spawnObject.SetActive(true);
        // Destroying the trigger means the reward fires only once.
        Destroy(gameObject);
    }

    private void Update()
    {
        
    }
}
