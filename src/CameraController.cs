/*
 * Camera that trails the object tagged "Player" while the game is in play, then glides toward the
 * object tagged "EndCamTarget" after startSwitching. Both tagged objects must exist when Awake
 * runs, and the offset captured in Start is used for the whole chase.
 */
using UnityEngine;

/// <summary>
/// 摄像机的控制
/// </summary>
public class CameraController : MonoBehaviour
{
    private Transform target;

    /// <summary>
    /// 平滑度
    /// </summary>
    [SerializeField] private float smoothness = 0.5f;

    private Vector3 offset;

    /// <summary>
    /// 结束目标点
    /// </summary>
    private Transform endTarget;

    /// <summary>
    /// 是否切换目标点
    /// </summary>
    private bool switchTarget;

    public static CameraController instance;

    void Awake()
    {
        instance = this;
        endTarget = GameObject.FindWithTag("EndCamTarget").transform;
        target = GameObject.FindWithTag("Player").transform;
    }



    void Start ()
    {
        offset = transform.position - target.position;
    }
	
	void FixedUpdate ()
    {
        GameManager.GameState currentState = GameManager.instance.currentGameState;

        if (currentState == GameManager.GameState.play)
        {
            Vector3 pos = target.position + offset;
            // Halving x makes the camera follow sideways motion only part way: a follow point at x
            // = 4 puts the camera near x = 2.
            pos.x /= 2;
            pos.y = transform.position.y;
            // With smoothness 0.5 the camera covers half the remaining gap each physics step.
            transform.position = Vector3.Lerp(transform.position, pos, smoothness);
        }

        if (switchTarget)
        {
            // Each step moves toward the end target by at most 0.7 units, blended in by Slerp at
            // 0.5.
            transform.position =Vector3.Slerp(transform.position,Vector3.MoveTowards(transform.position,endTarget.position,.7f),0.5f);
        }
    }

    void Update()
    {
  
    }

    /// <summary>
    /// 开启切换事件
    /// </summary>
    public void startSwitching()
    {
        switchTarget = true;
    }

}
