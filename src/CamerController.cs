/*
 * Moves the object along x while an arrow key is held, at speed units per second, within clampLeft
 * and clampRight; Space logs the x saved at Start.
 */
using UnityEngine;

public class CamerController : MonoBehaviour
{
    public float speed;
 
    public float clampLeft;
    public float clampRight;

    float cameraX;



    void Start()
    {
        cameraX = transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        // The bound is checked before the step, so x can end up one frame's step past it.
        if (Input.GetKey(KeyCode.RightArrow)&& transform.position.x<clampRight)
        {
            transform.Translate(new Vector3(speed * Time.deltaTime, 0, 0));
        }

        if (Input.GetKey(KeyCode.LeftArrow) && transform.position.x > clampLeft)
        {
            transform.Translate(new Vector3(-speed * Time.deltaTime, 0, 0));
        }
        if (Input.GetKey(KeyCode.Space))
        {
            Debug.Log(cameraX);
        }
    }
}
