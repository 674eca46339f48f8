/*
 * In Awake, sets this object's Text to cnText when LanguageUtil reports CN and to enText for any
 * other language, logging an error when either string is null or empty.
 */
using Util;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 根据语言加载对于字体展示
/// </summary>
public class TextComponentSwitch : MonoBehaviour
{
    /// <summary>
    /// 英文字体描述
    /// </summary>
    [Header("英文字体描述")]
    public string enText;

    /// <summary>
    /// 中文字体描述
    /// </summary>
    [Header("中文字体描述")]
    public string cnText;

    private Text  textComponent;

    void Awake()
    {
        textComponent = GetComponent<Text>();
        if (textComponent == null)
        {
            Debug.LogError(gameObject.name + " 对象未找到 text组件!");
            // Without a Text component nothing is assigned.
            return;
        }

        if (string.IsNullOrEmpty(cnText) || string.IsNullOrEmpty(enText))
        {
            // The message also names the parent, so this object is expected to have a parent.
            Debug.LogError(this.gameObject.transform.parent.name + "/" +gameObject.name + " 对象中文或英文字体描述为空，请检查!");
        }

        //根据语言赋值
        if (LanguageUtil.Instance.gameLanguage == LanguageType.CN)
        {
            //获取中文
            textComponent.text = cnText;
        }
        else
        {
            //获取英文
            textComponent.text = enText;
        }
    }
}
