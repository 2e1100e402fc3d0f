/*
 * Eases the object's local position back toward the value captured in Start during every
 * LateUpdate, so offsets applied elsewhere fade smoothly.
 */
using UnityEngine;

public class CamDamp : MonoBehaviour
{
    public float damping = 5f;

    private Vector3 _initialLocalPos;

    void Start()
    {
        _initialLocalPos = transform.localPosition;
    }

    void LateUpdate()
    {
        transform.localPosition = Vector3.Lerp(
            transform.localPosition,
            _initialLocalPos,
            damping * Time.deltaTime
        );
    }

    private void Update()
    {
        
    }
}
