using UnityEngine;

/// <summary>
/// Spins the wheel mesh each frame in proportion to the collider's rpm.
/// </summary>
public class WheelRotationControl : MonoBehaviour
{
    [SerializeField]
    public WheelCollider wheelCollider;
    public Vector3 rotationDirection=Vector3.right;
    public float speedScale;

    Transform wheelTransform;

    // Use this for initialization
    void Start()
    {
        wheelTransform = transform;
        // Normalised once so speedScale alone sets the degrees per second per rpm.
        rotationDirection.Normalize();

    }

    // Update is called once per frame
    void Update()
    {

        wheelTransform.Rotate(rotationDirection * wheelCollider.rpm*speedScale*Time.deltaTime, Space.Self);

    }
}
