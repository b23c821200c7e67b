/*
 * Runs the round each frame: keeps the view on the player, spawns goblins around the view at a
 * shrinking interval, and ends play at a score of 100. Spawning and the end countdown share
 * deltaTime. GameOver runs after SpawnGoblin and zeroes deltaTime at the win, so NextSceneTimeout
 * counts four seconds from that moment before loading scene 9.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Camera : MonoBehaviour
{
    public UnityEngine.Camera mainCamera;
    public float minDistance = 7f;
    public float maxDistance = 7f;
    public TMPro.TMP_Text Score;
    public GameObject GoblinPrefab;
    public GameObject DialogueContainer;
    public TMPro.TMP_Text Dialogue;

    private List<GameObject> goblins = new List<GameObject>();
    private float spawnCD = 10;
    private float deltaTime;

    private bool isSpawnCD;
    private bool over;
    private bool loading;
    
    void Start()
    {
        GameData.Score = 0;
    }

    /// <summary>
    /// The spawn interval is 10·0.9^Score seconds with a floor of 1: Score 0 gives 10, Score 10
    /// about 3.5, and from Score 22 on (10·0.9^22 ≈ 0.98) it stays at 1.
    /// </summary>
    void Update()
    {
        // 摄像机移动跟随
        Move();

        // 哥布林刷新
        SpawnGoblin();

        // 胜利结算
        GameOver();
        // 跳转场景
        NextSceneTimeout();

        // 更新分数
        Score.text = "Score: " + GameData.Score.ToString();
        
        // 更新哥布林刷新CD
        spawnCD = Mathf.Max(1, 10 * Mathf.Pow(0.9f, GameData.Score));
    }

    void Move()
    {
        Vector2 pos = GameObject.Find("Player").transform.position;
        // Follows the player 1.72 units higher, held within x ±3.3 and y ±4.4, with z fixed at
        // -10.
        pos.x = math.clamp(pos.x, -3.3f, 3.3f);
        pos.y = math.clamp(pos.y + 1.72f, -4.4f, 4.4f);
        transform.position = new Vector3(pos.x, pos.y, -10f);
    }

    void SpawnGoblin()
    {
        // The first call spawns at once; later spawns wait until deltaTime reaches spawnCD, which
        // is re-read each frame and so can shrink mid-wait.
        if (isSpawnCD && !over)
        {
            deltaTime += Time.deltaTime;
            if (deltaTime >= spawnCD)
            {
                isSpawnCD = false;
            }
        }
        else
        {
            if (GameData.Score < 100 && !over)
            {
                Vector2 pos = GetRandomPointOutsideView();
                var goblin = Instantiate(GoblinPrefab, pos, Quaternion.identity);
                goblins.Add(goblin);
                isSpawnCD = true;
                deltaTime = 0f;
            }
        }
    }

    void GameOver()
    {
        if (GameData.Score >= 100 && !over)
        {
            Dialogue.text = "太棒了，我要做你女朋友！";
            DialogueContainer.SetActive(true);
            deltaTime = 0;
            over = true;
            // Kills each listed goblin still alive; every kill runs Goblin.Hurt and adds a point,
            // so the final score can pass 100. Listed goblins may have destroyed themselves, and
            // any exception from one is swallowed so the loop goes on.
            foreach (var goblin in goblins)
            {
                try
                {
                    goblin.GetComponent<Goblin>().Hurt();
                }
                catch (System.Exception)
                {
                    
                }
            }
        }
    }

    void NextSceneTimeout()
    {
        if (GameData.Score >= 100)
        {
            deltaTime += Time.deltaTime;
            Debug.Log(deltaTime);
            // Loading is asynchronous, so it is started once, not on every frame until the
            // scene changes.
            if (deltaTime >= 4 && !loading)
            {
                SceneManager.LoadSceneAsync(9);
                loading = true;
            }
        }
    }

    Vector3 GetRandomPointOutsideView()
    {
        Vector3 min = mainCamera.ViewportToWorldPoint(new Vector3(0f, 0f, mainCamera.nearClipPlane));
        Vector3 max = mainCamera.ViewportToWorldPoint(new Vector3(1f, 1f, mainCamera.nearClipPlane));
        
        // A normalized vector has length 1, so both coordinates can't be under 0.5 together; the
        // loop resamples only when insideUnitCircle returns the zero vector, whose normalized form
        // is still zero.
        Vector2 randomPointOnUnitCircle = Random.insideUnitCircle.normalized;
        while (randomPointOnUnitCircle.x > -0.5 && randomPointOnUnitCircle.x < 0.5 &&
            randomPointOnUnitCircle.y > -0.5 && randomPointOnUnitCircle.y < 0.5)
        {
            randomPointOnUnitCircle = Random.insideUnitCircle.normalized;
        }

        // 从最小半径到最大半径之间生成一个随机距离
        float distance = Random.Range(minDistance, maxDistance);

        // 将单位圆上的点乘以随机距离并加上相机位置来获取最终的随机点位置
        return new Vector3(randomPointOnUnitCircle.x * distance + mainCamera.transform.position.x,
                            randomPointOnUnitCircle.y * distance + 
                            mainCamera.transform.position.y, 0);
    }
}
