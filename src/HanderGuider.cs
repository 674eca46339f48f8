/*
 * Shows a hand-finger guide until the first mouse press, then stores "isFirstTimePlay" = 1 in
 * PlayerPrefs so that later launches hide it in Start.
 */
using UnityEngine;

public class HanderGuider : MonoBehaviour
{
    private bool isShow = true;

    /// <summary>
    /// 手指引导对象
    /// </summary>
    public GameObject handFinger;

    /// <summary>
    /// 绿色格子
    /// </summary>
    public GameObject greenGrid;

    void Start()
    {
        // A missing key reads as 0, so the guide shows on the first run.
        if (PlayerPrefs.GetInt("isFirstTimePlay", 0) == 1)
        {
            isShow = false;
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (isShow == false)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            SetHideGuider();
        }
    }

    /// <summary>
    /// 关闭手指引导提示
    /// </summary>
    private void SetHideGuider()
    {
        PlayerPrefs.SetInt("isFirstTimePlay", 1);
        this.gameObject.SetActive(false);

        isShow = false;
    }

}
