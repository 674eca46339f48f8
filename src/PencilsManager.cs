/*
 * Keeps the collected pens as children of this object and lays them out in a grid, where a row
 * wraps after the eighth child and then after every seventh. Pens join through addChild, leave
 * through obstacle hits that call removeChild, and are fired one at a time by shootRandomChild.
 * Whenever a reorder finds no children left, the player loses.
 */
using UnityEngine;

/// <summary>
/// 铅笔管理
/// </summary>
public class PencilsManager : MonoBehaviour
{
    /// <summary>
    /// 铅笔偏移
    /// </summary>
    [SerializeField] private Vector2 pencilsOffset;

    /// <summary>
    /// 添加新孩子的位置
    /// </summary>
    private Vector3 newchildPos;

    /// <summary>
    /// 行最大数据
    /// </summary>
    private int lineMaxData = 15;

    public static PencilsManager instantce;

    void Awake()
    {
        if (!instantce)
        {
            instantce = this;
        }
        else if (instantce != this)
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // Start puts the first slot one pencil width along x.
        newchildPos = new Vector3(pencilsOffset.x, 0);
    }

    void Update()
    {
    }

    /// <summary>
    /// 添加子对象
    /// </summary>
    /// <param name="newChild"></param>
    public void addChild(Transform newChild)
    {
        var penManager = newChild.gameObject.GetComponent<PenManager>();
        penManager.enabled = true;
        // The script is enabled even when the pen is refused here.
        if (penManager.cantBeCollectable == false)
        {
            print("add new Child");


            penManager.enableStroke();
            penManager.isachild = true;
            newChild.eulerAngles = Vector3.zero;
            newChild.parent = this.transform;
            // Slerp at 0.9 moves the pen most of the way to its slot in one call; reorderChilds
            // then places every child again.
            newChild.localPosition = Vector3.Slerp(newChild.localPosition, newchildPos, 0.9f);
            reorderChilds();
        }
    }

    /// <summary>
    /// 移除子对象
    /// </summary>
    public void removeChild()
    {
        // The delay gives the hit pen time to detach, so the count and layout see only the
        // remaining pens.
        Invoke("reorderChilds", 1f);
    }

    /// <summary>
    /// 子对象排序
    /// </summary>
    private void reorderChilds()
    {
        newchildPos = Vector3.zero;
        int i = 0;
        if (childsCount() > 0)
        {
            foreach (Transform child in transform)
            {
                child.localPosition = Vector3.Slerp(child.localPosition, newchildPos, 0.9f);
                newchildPos.x += pencilsOffset.x;
                // Row breaks come after the child with index 7, then 14, 21 and so on: children 0
                // to 7 form the first row and 8 to 14 the second, with each further row one
                // pencilsOffset.y along z.
                if (i % 7 == 0 && i != 0)
                {
                    newchildPos.z += pencilsOffset.y;
                    newchildPos.x = 0;
                }

                i++;
            }
        }
        else
        {
            // An empty stack ends the run as a loss.
            PencilController.instance.playerLoose();
            print("yuu loose");
        }
    }

    /// <summary>
    /// 随机射击子对象
    /// </summary>
    /// <param name="target"></param>
    /// <param name="isObstacle"></param>
    public void shootRandomChild(Vector3 target, bool isObstacle)
    {
        int childes = childsCount();
        // With no children there is nothing to fire, and the call does nothing.
        if (childes > 0)
        {
            // Integer Random.Range excludes the top bound, giving an index from 0 to childes - 1.
            int child_to_remove = Random.Range(0, childes);
            Transform child = transform.GetChild(child_to_remove);

            if (isObstacle)
            {
                Rigidbody rb = child.gameObject.AddComponent<Rigidbody>();
                // The heavy body with continuous speculative collision is sent toward the target,
                // and aim keeps its capsule colliders on because artPaint is false.
                rb.mass = 1000f;
                rb.velocity = target - child.position;
                rb.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
                child.GetComponent<PenManager>().aim(target, true, false, false);
            }
            else
            {
                // Non-obstacle shots translate toward the target and disable the pen's capsule
                // colliders.
                child.GetComponent<PenManager>().aim(target, false, true, true);
            }
        }
    }

    /// <summary>
    /// 子对象数量
    /// </summary>
    /// <returns></returns>
    public int childsCount()
    {
        return transform.childCount;
    }
}
