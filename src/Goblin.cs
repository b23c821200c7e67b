/*
 * Chases the player, strikes it on contact at most once per cooldown, and dies when Hurt is
 * called. After death it waits for the Die clip to reach 90%, freezes the animator, then removes
 * itself two seconds later. deltaTime serves the attack cooldown while alive and that removal
 * delay afterwards.
 */
using UnityEngine;

public class Goblin : MonoBehaviour
{
    public float Speed = 3f;

    Animator animator;
    float deltaTime;
    float attackCD = 2;
    bool isAttackCD;
    bool alive = true;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (alive)
        {
            Run();
            AttackCD();
        }
        else
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Die"))
            {
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9)
                {
                    animator.speed = 0;
                    DestroyTimeout();
                }                
            }
        }        
    }

    void Run()
    {
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        animator.SetBool("isRun", false);
        // It stands still during the Attack clip and the whole cooldown; isRun is cleared first so
        // it stays on only while a step is taken.
        if (!info.IsName("Attack") && !isAttackCD)
        {
            animator.SetBool("isRun", true);
            Vector2 direction = ((Vector2)GameObject.Find("Player").transform.position - (Vector2)transform.position).normalized;
            transform.position = (Vector2)transform.position + direction * Speed * Time.deltaTime;
            if (direction.x < 0)
            {
                // Flips by the sign of x and keeps the 5x scale; a purely vertical path leaves the
                // facing unchanged.
                transform.localScale = new Vector3(-5, 5, 5);
            }
            if (direction.x > 0)
            {
                transform.localScale = new Vector3(5, 5, 5);
            }
        }
    }

    void AttackCD()
    {
        // Counts only while deltaTime ≤ attackCD, so the cooldown clears on the frame after it
        // passes 2 seconds.
        if (isAttackCD && deltaTime <= attackCD)
        {
            deltaTime += Time.deltaTime;
        }
        else
        {
            isAttackCD = false;
        }   
    }

    void DestroyTimeout()
    {
        deltaTime += Time.deltaTime;
        if (deltaTime >= 2)
        {
            Destroy(gameObject);
        }  
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (alive)
        {
            Player comp = other.GetComponent<Player>();
            // This fires every physics step during overlap, so a player that stays in contact
            // loses one health per cooldown.
            if (!isAttackCD)
            {
                if (comp)
                {
                    comp.Hurt();
                    animator.SetTrigger("Attack");
                    isAttackCD = true;
                    deltaTime = 0;
                }
            }
        }
    }

    public void Hurt()
    {
        if (alive)
        {
            animator.SetTrigger("Hurt");
            GameData.Score ++;
            alive = false;
            deltaTime = 0f;
        }
    }
}
