/*
 * Shows one art board at a time from a fixed list and steps through the list, saving the current
 * index in PlayerPrefs under "CurrentArtBoard" so play resumes on the same board. Start restores
 * the saved index and lays the boards out. artBoardCompleted sends the finished board to
 * finishPlace, steps the index with wrap-around and brings the next board to this object's
 * position. Every board must carry a RaycastTarget, which does the moving.
 */
using UnityEngine;

/// <summary>
/// 画布控制
/// </summary>
public class ArtBoardsController : MonoBehaviour
{
    /// <summary>
    /// 画布队列
    /// </summary>
    [SerializeField] private GameObject[] artBoards;

    /// <summary>
    /// 完成动作位置
    /// </summary>
    [SerializeField] private Transform finishPlace;

    /// <summary>
    /// 当前画布
    /// </summary>
    private int currentArtBoardIndex;

    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static ArtBoardsController instance;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }

    void Start()
    {
        // GetInt returns 0 when the key was never saved, so a fresh install starts on the first
        // board.
        currentArtBoardIndex = PlayerPrefs.GetInt("CurrentArtBoard");
        reorderChilds();
    }

    // Update is called once per frame
    void Update()
    {
      
    }

    /// <summary>
    /// 一个画布结束了
    /// </summary>
    public void artBoardCompleted()
    {
        artBoards[currentArtBoardIndex].GetComponent<RaycastTarget>().move(finishPlace.position);
        artBoards[currentArtBoardIndex].SetActive(false);

        setCurrentBoard();
        moveNextART();
    }

    /// <summary>
    /// 移动下一张画布
    /// </summary>
    private void moveNextART()
    {
        artBoards[currentArtBoardIndex].SetActive(true);

        artBoards[currentArtBoardIndex].GetComponent<RaycastTarget>().move(transform.position);
    }

    /// <summary>
    /// 设置当前画布
    /// </summary>
    private void setCurrentBoard()
    {
        currentArtBoardIndex = PlayerPrefs.GetInt("CurrentArtBoard");

        //递增，超出后回到起点
        currentArtBoardIndex++;
        // With three boards, index 2 becomes 3 here and wraps back to 0.
        if (currentArtBoardIndex >= artBoards.Length)
        {
            currentArtBoardIndex = 0;
        }

        PlayerPrefs.SetInt("CurrentArtBoard", currentArtBoardIndex);
        // Resets the saved paint count so the new board starts with no progress.
        PlayerPrefs.SetInt("CurrentPaintedPixels", 0);
    }

    /// <summary>
    /// 画布队列的深度排序
    /// </summary>
    private void reorderChilds()
    {
        for (int i = 0; i < artBoards.Length; i++)
        {
            if (i == currentArtBoardIndex)
            {
                artBoards[currentArtBoardIndex].GetComponent<RaycastTarget>().move(transform.position);
            }
            else
            {
                artBoards[i].GetComponent<RaycastTarget>().move(finishPlace.position);
                artBoards[i].SetActive(false);
            }
        }
    }
}
