using UnityEngine;

public class TrackPosition : MonoBehaviour
{
    [SerializeField] Transform _tocopy;

    // Update is called once per frame
    void LateUpdate()
    {
        // This runs in LateUpdate so the copied position already includes this frame's movement of
        // the target.
        transform.position = _tocopy.position;
    }
}
