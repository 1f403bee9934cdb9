/*
 * Scrolls a belt material's texture in step with a rigidbody's speed, forward or backward
 * depending on the angle between its velocity and its forward axis.
 */
using UnityEngine;

public class TankBeltControl : MonoBehaviour
{

    public Rigidbody body;
    public Material beltMaterial;

    public Vector2 offset;
    public float angle;
    public float speedScale = 0.00355f;

    void Start()
    {
        Init();
    }
    void Update()
    {

        // An angle under 90 degrees means the body moves mostly forward; for example, 10 units/s
        // with speedScale 0.00355 over a 0.02 s frame shifts the offset by 0.00071.
        angle = Vector3.Angle(body.velocity, body.transform.forward);
        if (angle < 90)
        {

            offset.x += speedScale * body.velocity.magnitude * Time.deltaTime;
        }
        else
        {
            offset.x -= speedScale * body.velocity.magnitude * Time.deltaTime;
        }
        // Repeat wraps the offset into [0, 1) so it never grows without bound.
        offset.x = Mathf.Repeat(offset.x, 1);
        beltMaterial.SetTextureOffset("_MainTex", offset);
        beltMaterial.SetTextureOffset("_Detail", offset);

    }
    public void Init()
    {

        offset = Vector2.zero;
        beltMaterial.SetTextureOffset("_MainTex", offset);
        beltMaterial.SetTextureOffset("_Detail", offset);
    }

}
