/*
 * In Awake, sets this object's Image to the Chinese sprite when LanguageUtil reports CN, and to
 * the English sprite for any other language.
 */
using Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 根据语言加载对于图片展示
/// </summary>
public class PicComponentSwitch : MonoBehaviour
{
    /// <summary>
    /// 英文图片
    /// </summary>
    [Header("英文图片")]
    public Sprite enSprite;

    /// <summary>
    /// 中文图片
    /// </summary>
    [Header("中文图片")]
    public Sprite cnSprite;

    private Image imgComponent;

    void Awake()
    {
        imgComponent = GetComponent<Image>();
        if (imgComponent == null)
        {
            Debug.LogError(gameObject.name + " 对象未找到 text组件!");
            // Without an Image there is nothing to set, so it stops here.
            return;
        }

        if (cnSprite == null || enSprite == null)
        {
            // Only logs; the chosen sprite is still assigned even if it is null.
            Debug.LogError(gameObject.name + " 对象中文或英文字体描述为空，请检查!");
        }

        //根据语言赋值
        if (LanguageUtil.Instance.gameLanguage == LanguageType.CN)
        {
            //获取中文
            imgComponent.sprite = cnSprite;
        }
        else
        {
            //获取英文
            imgComponent.sprite = enSprite;
        }
    }
}
