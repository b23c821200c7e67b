/*
 * Drives the player: Update reads input to fire arrows toward the mouse and to set the walk
 * vector, which FixedUpdate applies through the rigidbody. Goblins call Hurt, which shrinks the
 * health bar and plays Die at zero health; once that clip freezes, GameOverTimeout takes over.
 * deltaTime times the attack cooldown while alive and the death delay afterwards.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public InputAction MoveAction;
    public InputAction AttackAction;
    // 速度
    public float Speed = 0.1f;
    //箭的预制件
    public GameObject ArrowPrefab;
    public int MaxHealth = 10;
    public GameObject HealthBar;
    Animator animator;
    Rigidbody2D rigidbody2d;
    float deltaTime;
    float attackCD = 1f;
    Vector2 move;
    int curHealth;
    bool isAttackCD;

    /// <summary>
    /// The full-health bar scale from Start; the bar is always rescaled from it, not from its
    /// current size.
    /// </summary>
    Vector2 healthBarScale;

    bool alive = true;
    bool loading;

    void Start()
    {
        MoveAction.Enable();
        AttackAction.Enable();

        animator = GetComponent<Animator>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        curHealth = MaxHealth;
        healthBarScale = HealthBar.transform.localScale;
    }

    void Update()
    {
        if (alive)
        {
            // 根据玩家的输入分别执行行走和攻击操作
            Attack();
            Run();
        }
        else
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Die"))
            {
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9)
                {
                    animator.speed = 0;
                    GameOverTimeout();
                }                
            }
        }
    }

    //通过移动的方向计算当前位置
    void FixedUpdate()
    {
        // 通过移动方向计算角色当前应该处在的位置
        Vector2 position = rigidbody2d.position + move * Speed * Time.deltaTime;
        // Inside FixedUpdate Time.deltaTime is the fixed step, so Speed is in units per second per
        // unit of input.
        rigidbody2d.MovePosition(position);
    }

    void Run()
    {
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        animator.SetBool("isRun", false);
        // move is zeroed first so the player halts while the Attack clip plays and FixedUpdate
        // gets no stale input.
        move = new Vector2(0, 0);
        if (!info.IsName("Attack"))
        {
            move = MoveAction.ReadValue<Vector2>();

            if (move.x != 0 || move.y != 0)
            {
                animator.SetBool("isRun", true);
            }

            if (move.x < 0)
            {
                transform.localScale = new Vector3(-5, 5, 5);
            }
            if (move.x > 0)
            {
                transform.localScale = new Vector3(5, 5, 5);
            }
        }
    }

    void Attack()
    {
        // Each arrow opens a one-second cooldown counted in deltaTime; the fire input is checked
        // again only after it ends.
        if (isAttackCD)
        {
            deltaTime += Time.deltaTime;
            if (deltaTime >= attackCD)
            {
                isAttackCD = false;
            }
        }
        else
        {
            if (AttackAction.IsPressed())
            {
                animator.SetTrigger("Attack");
                // 将鼠标的坐标转换为从角色指向鼠标的方向向量
                Vector2 direction  = (Vector2)UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)transform.position - Vector2.up * 1.6f;
                direction = direction.normalized;
                // 创建箭矢对象
                GameObject arrowObject = Instantiate(ArrowPrefab, (Vector2)transform.position + Vector2.up * 1.6f, Quaternion.identity);

                // 箭矢发射
                Arrow arrow = arrowObject.GetComponent<Arrow>();
                arrow.Launch(direction);
                
                isAttackCD = true;
                deltaTime = 0;
                
                if (direction.x < 0)
                {
                    transform.localScale = new Vector3(-5, 5, 5);
                }
                if (direction.x > 0)
                {
                    transform.localScale = new Vector3(5, 5, 5);
                }   
            }
        }
    }

    void GameOverTimeout()
    {
        deltaTime += Time.deltaTime;
        // Counts from the moment the Die clip froze, two seconds, then loads scene 2 once.
        if (deltaTime >= 2 && !loading)
        {
            SceneManager.LoadSceneAsync(2);
            loading = true;
        }
    }

    void OnDestroy()
    {
        MoveAction.Disable();
        AttackAction.Disable();
    }

    public void Hurt()
    {
        if (alive)
        {
            animator.SetTrigger("Hurt");
            // The clamp keeps health in 0..MaxHealth, and the float cast avoids integer division:
            // MaxHealth 10 at 7 health sets the bar width to 0.7 of full.
            curHealth = Mathf.Clamp(curHealth - 1, 0, MaxHealth);
            Vector2 scale = healthBarScale;
            scale.x *= (float)curHealth / MaxHealth;
            HealthBar.transform.localScale = scale;
            // Dying zeroes move so FixedUpdate stops the body, and resets deltaTime for
            // GameOverTimeout.
            if (curHealth == 0)
            {
                animator.SetTrigger("Die");
                move = new Vector2(0, 0);
                alive = false;
                deltaTime = 0f;
            }
        }
    }
}
