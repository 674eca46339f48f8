/*
 * Moves the player's pencil stack: during play it pushes forward at a fixed speed in FixedUpdate
 * and follows horizontal drags in Update. Touching a "Pen" trigger collects that pen into the
 * child PencilsManager, while touching "Finish" ends the game as a win and starts the camera
 * switch. Both win and loss go through stopMovement, which moves GameManager out of play and so
 * stops all further movement from this script.
 */
using UnityEngine;

/// <summary>
/// 铅笔控制器
/// </summary>
public class PencilController : MonoBehaviour
{
    /// <summary>
    /// 速度
    /// </summary>
    [SerializeField] private float forwardSpeed = 1.0f;

    /// <summary>
    /// 光滑度
    /// </summary>
    [SerializeField] private float smoothness = 0.5f;

    /// <summary>
    /// 左右边界
    /// </summary>
    [SerializeField] private Vector2 borders;

    private Rigidbody rb;

    private Vector3 firstTouch, curentTouch;

    private bool isWinner = false;

    private Vector3 offset;

    public static PencilController instance;

    private PencilsManager penManager;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A duplicate removes its GameObject, leaving instance on the first.
            Destroy(this.gameObject);
        }

        rb = GetComponent<Rigidbody>();

        // Looks up the stack manager among this object's children; collected pens are handed to
        // it.
        penManager = GetComponentInChildren<PencilsManager>();
    }

    void Start()
    {
    }

    void Update()
    {
        GameManager.GameState currentState = GameManager.instance.currentGameState;

        if (currentState == GameManager.GameState.play)
        {
            move();
        }
    }

    private void FixedUpdate()
    {
        GameManager.GameState currentState = GameManager.instance.currentGameState;

        if (currentState == GameManager.GameState.play)
        {
            //一直往前走
            rb.velocity = Vector3.forward * forwardSpeed;
        }
    }

    /// <summary>
    /// 移动
    /// </summary>
    private void move()
    {
        if (Input.GetMouseButtonDown(0))
        {
            firstTouch = Input.mousePosition;
            // Projects the press 10 units in front of the camera, the same depth used while
            // dragging.
            firstTouch = Camera.main.ScreenToWorldPoint(new Vector3(firstTouch.x, firstTouch.y, 10f));

            // Keeping the press-to-pencil offset stops the pencil jumping to the finger; it moves
            // by the drag instead.
            offset = firstTouch - transform.position;
        }

        if (Input.GetMouseButton(0))
        {
            curentTouch = Input.mousePosition;
            curentTouch = Camera.main.ScreenToWorldPoint(new Vector3(curentTouch.x, curentTouch.y, 10f));

            Vector3 pos = curentTouch - offset;
            pos.y = rb.position.y;
            pos.z = rb.position.z;
            // borders.x is the left limit and borders.y the right one.
            pos.x = Mathf.Clamp(pos.x, borders.x, borders.y);

            // Drags that stay within 0.5 world units of the press point are ignored as a dead
            // zone.
            if (Vector3.Distance(firstTouch, curentTouch) > 0.5f)
            {
                transform.position = Vector3.Lerp(this.transform.position, pos, smoothness);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Pen"))
        {
            print("yooo Pen");
            // Pens already in the stack are skipped, so the same pen is not added twice.
            if (other.GetComponent<PenManager>().isachild == false)
            {
                UiManager.instance.enablePopUpText(transform.position);
                penManager.addChild(other.transform);
            }
        }

        if (other.gameObject.CompareTag("Finish"))
        {
            print("Game end");
            playerWin();
            isWinner = true;

            //开启镜头切换
            CameraController.instance.startSwitching();
        }
    }

    /// <summary>
    /// 玩家失败
    /// </summary>
    public void playerLoose()
    {
        stopMovement();
        // Invoke looks up delayLoosePanel by name, so renaming that method breaks the delayed
        // panel.
        Invoke("delayLoosePanel", 1.5f);
    }

    /// <summary>
    /// 延迟失败面板展示
    /// </summary>
    private void delayLoosePanel()
    {
        UiManager.instance.Loose();
    }

    /// <summary>
    /// 玩家胜利
    /// </summary>
    public void playerWin()
    {
        UiManager.instance.enableInGamePanel();
        stopMovement();
    }

    /// <summary>
    /// 画笔终止
    /// </summary>
    private void stopMovement()
    {
        // Leaving the play state stops the forward velocity and drag handling, since both check
        // for it.
        GameManager.instance.endGame();
        rb.velocity = Vector3.zero;
    }

    public bool isWinning()
    {
        return isWinner;
    }
}
