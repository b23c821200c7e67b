/*
 * Sits on a child of a goblin and calls the parent Goblin's Hurt while an Arrow overlaps this
 * trigger.
 */
using UnityEngine;

public class GoblinHitbox : MonoBehaviour
{

    void Start()
    {
    
    }

    void Update()
    {
        
    }

    void OnTriggerStay2D(Collider2D other)
    {
        Arrow comp = other.GetComponent<Arrow>();
        if (comp)
        {
            transform.parent.GetComponent<Goblin>().Hurt();
        }
    }
}
