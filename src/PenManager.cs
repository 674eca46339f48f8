/*
 * Drives a single pen. While it is a child of the pencil stack, it tilts with horizontal drags,
 * shrinks its holder over play time and drops off when it touches an obstacle. Once aimed, it
 * leaves the stack and flies to a target, either by having its rigidbody velocity set or by
 * translating toward it. PencilsManager calls enableStroke and aim and sets isachild, and the pen
 * reports obstacle hits back to it through removeChild. Pens that start outside the stack disable
 * this script until they are collected.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 笔的管理
/// </summary>
public class PenManager : MonoBehaviour
{
    /// <summary>
    /// 笔触
    /// </summary>
    [SerializeField] private GameObject stroke;

    /// <summary>
    /// 旋转速度
    /// </summary>
    private float rotSpeed = 8f;

    /// <summary>
    /// 表观速度
    /// </summary>
    private float apparentSwipeSpeed = 500f;

    /// <summary>
    /// xRot限制
    /// </summary>
    private Vector3 xRotClamp = new Vector2(-15, 15);

    /// <summary>
    /// 旋转灵敏度
    /// </summary>
    private float rotSensitivity = -8;

    /// <summary>
    /// 光滑度
    /// </summary>
    private float smoothing = 2f;

    /// <summary>
    /// 笔片的容器
    /// </summary>
    [SerializeField] private Transform penItemsHolder;

    /// <summary>
    /// 艺术效果
    /// </summary>
    [SerializeField] private GameObject[] artEffects;

    /// <summary>
    /// 目标到达
    /// </summary>
    private Vector3 targetToHit;

    /// <summary>
    /// 是否以刚体射出
    /// </summary>
    private bool canShotrb;

    /// <summary>
    /// 是否以位移射出
    /// </summary>
    private bool canshotT;

    /// <summary>
    /// 不能被收集
    /// </summary>
    public bool cantBeCollectable;

    /// <summary>
    /// 动画
    /// </summary>
    private Animator anim;

    /// <summary>
    /// 笔墨
    /// </summary>
    public GameObject penInk;

    /// <summary>
    /// 是否为子对象
    /// </summary>
    public bool isachild;

    private float timet;
    private Vector3 currentScale;
    private bool removed;

    private Rigidbody rb;

    private float timer;

    private Vector3 storeRot;

    /// <summary>
    /// 按下时的鼠标位置
    /// </summary>
    private static Vector3 store;

    /// <summary>
    /// Static like store and lerpedPos, so one value is shared by all pens; each enabled pen
    /// overwrites it in its own Update.
    /// </summary>
    private static float offset;

    private static Vector3 lerpedPos;

    private float finalPos;

    private Vector3 xClamp;

    private Vector3 prevPos;

    private Vector3 curretPos;

    void Start()
    {
        timet = 0;

        anim = transform.GetChild(0).gameObject.GetComponent<Animator>();

        currentScale = penItemsHolder.localScale;

        // Loose pens stay inert; PencilsManager.addChild enables the script again when the pen is
        // collected.
        if (isachild == false)
            GetComponent<PenManager>().enabled = false;
    }

    void Update()
    {
        //鼠标左击
        if (Input.GetMouseButtonDown(0))
        {
            store = Input.mousePosition;
            Vector3 inWorld =
                Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                    apparentSwipeSpeed));

            // Records the horizontal gap between the pen and the press point, projected 500 units
            // in front of the camera.
            offset = transform.position.x - inWorld.x;
        }

        //鼠标按下状态
        if (Input.GetMouseButton(0))
        {
            //应用鼠标偏移
            curretPos = Input.mousePosition;
            Vector3 mp = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 0, apparentSwipeSpeed));

            Vector3 tempPos = new Vector3(mp.x + offset, transform.position.y, transform.position.z);
            lerpedPos = Vector3.Lerp(transform.position, tempPos, Time.deltaTime * smoothing);

            finalPos = Clamp(lerpedPos.x, xClamp.x, xClamp.y);
            // Tilt comes from the screen distance dragged since the press, divided by -8 and
            // clamped to ±15 degrees: 80 px right gives -10, while 200 px right gives -25, clamped
            // to -15.
            float xRot = Mathf.Clamp((Input.mousePosition.x - store.x) / rotSensitivity, xRotClamp.x, xRotClamp.y);
            //宽度维度基于运用旋转
            Quaternion targetRotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, xRot),
                Time.deltaTime * rotSpeed);

            //如果两者太远
            if (Vector3.Distance(curretPos, prevPos) > 1f)
            {
                //应用目标旋转
                transform.rotation = targetRotation;
                // The pointer moved more than one pixel since the last frame, so the tilt follows
                // it and the stillness timer restarts.
                timer = 0f;
            }
            else
            {
                timer += Time.deltaTime;
                // After 0.2 s without pointer movement the pen eases back upright at half rotation
                // speed; before that it eases toward the negated z angle saved last frame.
                if (timer >= 0.2f)
                {
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity,
                        Time.deltaTime * rotSpeed / 2);
                }
                else
                {
                    //添加该对象上的旋转
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, -storeRot.z),
                        Time.deltaTime * rotSpeed / 2);
                }
            }

            prevPos = curretPos;
            // Saved after rotating so that the next frame's still-pointer branch can use it.
            storeRot = transform.rotation.eulerAngles;
        }

        if (cantBeCollectable)
        {
            // Dropped or aimed pens detach each frame, so they no longer follow the stack.
            transform.parent = null;
        }

        if (canShotrb)
        {
            // Velocity is the full offset to the target, so the pen moves fast when far and slows
            // as it closes in; rb is fetched in aim, which must run first.
            rb.velocity = targetToHit - transform.position;
        }

        if (canshotT)
        {
            // Covers half the remaining distance each frame.
            transform.position = Vector3.Lerp(transform.position, targetToHit, 0.5f);

            // removed makes the effect spawn only once, even though the pen stays near the target
            // for four more seconds.
            if (Vector3.Distance(transform.position, targetToHit) < 0.5f && removed == false)
            {
                // Random.Range with integer bounds excludes the upper one, so the index is 0 or 1
                // and artEffects needs at least two entries.
                int effectRandom = Random.Range(0, 2);
                GameObject effect = Instantiate(artEffects[effectRandom], targetToHit, Quaternion.identity);
                effect.transform.parent = null;
                Destroy(effect, 4);
                removed = true;
                Destroy(gameObject, 4);
            }
        }

        // Shrinking runs at most every half second, and only for stacked pens while the game is in
        // play.
        if (isachild && gameIsPlaying() && Time.time > timet + 0.5f)
        {
            //降低缩放比例
            currentScale = penItemsHolder.localScale - (Vector3.up) * Time.deltaTime;
            // A holder under 0.1 on y means the pen is used up, so it leaves the stack.
            if (currentScale.y < 0.1f)
            {
                transform.parent = null;
                isachild = false;
            }

            timet = Time.time;
        }

        // Lerp clamps t to 1, so the holder scale is set straight to currentScale every frame.
        penItemsHolder.localScale = Vector3.Lerp(penItemsHolder.localScale, currentScale, 6);
    }

    /// <summary>
    /// 限制
    /// </summary>
    /// <param name="value"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static float Clamp(float value, float min, float max)
    {
        if (value < min)
            value = min;
        else if (value > max) value = max;

        return value;
    }

    /// <summary>
    /// 启用笔触
    /// </summary>
    public void enableStroke()
    {
        stroke.SetActive(true);
    }

    private void OnTriggerStay(Collider other)
    {
        // Only a pen still in the stack reacts; the flag set below stops repeat hits from the same
        // obstacle in later stay callbacks.
        if (other.gameObject.CompareTag("Obstacle") && cantBeCollectable == false && transform.parent.GetComponent<PencilsManager>() != null)
        {
            // Reordering runs a second later, by which time Update has detached this pen because
            // cantBeCollectable is set.
            transform.parent.GetComponent<PencilsManager>().removeChild();
            cantBeCollectable = true;

            //添加刚体
            gameObject.AddComponent<Rigidbody>();
            // The Rigidbody added above lets the pen fall freely before it is destroyed three
            // seconds later.
            Destroy(gameObject, 3);
        }
    }

    /// <summary>
    /// 目标瞄准
    /// </summary>
    /// <param name="target"></param>
    /// <param name="shotrb"></param>
    /// <param name="shoott"></param>
    public void aim(Vector3 target, bool shotrb, bool shoott, bool artPaint = true)
    {
        rb = GetComponent<Rigidbody>();
        penInk.SetActive(false);

        if (artPaint)
        {
            // Art-paint shots turn off every capsule collider, so the flying pen makes no contacts
            // through them on its way.
            var Cpscols = GetComponents<CapsuleCollider>();

            foreach (var c in Cpscols)
            {
                c.enabled = false;
            }
        }


        cantBeCollectable = true;
        transform.parent = null;
        anim.enabled = true;
        targetToHit = target;
        // Shifts the aim 0.3 units along x.
        targetToHit.x += .3f;
        print("Player Target to hit" + targetToHit);
        // Flight only starts after the coroutine's delay.
        StartCoroutine(shoot(shotrb, shoott));
    }

    IEnumerator shoot(bool shotrb, bool shoott)
    {
        anim.SetBool("Aim", true);
        // Waits 1.1 s with the Aim animation flag on before enabling either flight mode in Update.
        yield return new WaitForSeconds(1.1f);
        canShotrb = shotrb;
        canshotT = shoott;
    }

    private bool gameIsPlaying()
    {
        return GameManager.instance.currentGameState == GameManager.GameState.play;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Destroyed"))
        {
            print("Yeeeeeeeeeees bbbbbb");
            int effectRandom = Random.Range(0, 2);
            Destroy(gameObject, 2);
        }
    }
}
