/*
 * Keeps a single progress bar instance and shows painting progress as a fraction through an Image
 * fill.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 进度控制
/// </summary>
public class ArtPaintProgressController : MonoBehaviour
{
    //进度的值
    [SerializeField] private Image fillImg;

    public static ArtPaintProgressController instance;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A second copy removes its whole GameObject, so instance keeps pointing at the first.
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
       
    }

    void Update()
    {
       
    }

    /// <summary>
    /// 更新进度
    /// </summary>
    /// <param name="value"></param>
    public void updateProgress(float value)
    {
        // Image reads fillAmount as a 0 to 1 fraction, so 0.25 fills a quarter.
        fillImg.fillAmount = value;
    }

}
