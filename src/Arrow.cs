/*
 * Launch turns the projectile toward its direction and pushes it once; Update destroys it once it
 * leaves the square reaching 50 units each way from the origin.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    Rigidbody2D rigidbody2d;
    public float Force = 1000;
    public float Delta = 220;

    void Awake()
    {
        rigidbody2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 v = transform.position;
        if (v.x >= 50 || v.x <= -50 || v.y >= 50 || v.y <= -50)
        {
            Destroy(gameObject);
        }
    }

    public void Launch(Vector2 direction)
    {
        // Heading in degrees plus Delta, e.g. direction (1,0) gives 0 + 220, so the sprite turns
        // 220 degrees.
        var angle = Mathf.Atan2(direction.y, direction.x)*Mathf.Rad2Deg + Delta;
        transform.Rotate(0, 0, angle);
        rigidbody2d.AddForce(direction * Force);
    }
}
