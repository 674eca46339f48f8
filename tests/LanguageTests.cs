/*
 * Checks the language choice and the components that swap text and sprites by it. LanguageUtil
 * maps each of the three Chinese system languages to CN and any other to EN; Play.Start
 * reinitialises it for the given language, and the level's texts and logo follow. Switch
 * components added to an object without descriptions log an error naming that object.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;
using Xunit;

/// <summary>
/// Job 15: the language and the components that switch by it.
/// </summary>
public class LanguageTests
{
    [Fact]
    public void ChineseSystemLanguagesPickChineseAndOthersEnglish()
    {
        // Each Chinese variant, simplified and traditional included, must map to CN.
        foreach (SystemLanguage language in new[] { SystemLanguage.Chinese, SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional })
        {
            Application.systemLanguage = language;
            Assert.Equal(LanguageType.CN, LanguageUtil.Instance.GetLanguageType());
        }
        Application.systemLanguage = SystemLanguage.Unknown;
        Assert.Equal(LanguageType.EN, LanguageUtil.Instance.GetLanguageType());
    }

    [Fact]
    public void TextsAndPicturesFollowTheLanguage()
    {
        // Traditional Chinese still selects the CN texts and the logo_cn sprite, since every
        // Chinese variant shares the CN type.
        Play.Start(language: SystemLanguage.ChineseTraditional);
        Assert.Equal("关卡 1", LevelScene.LevelText.text);
        Assert.Equal("画出这幅画", LevelScene.Title.text);
        Assert.Equal("logo_cn", LevelScene.Logo.sprite.name);

        Play.Start();
        Assert.Equal("Level 1", LevelScene.LevelText.text);
        Assert.Equal("Paint the picture", LevelScene.Title.text);
        Assert.Equal("logo_en", LevelScene.Logo.sprite.name);
    }

    [Fact]
    public void AnEmptyTextOrPictureIsLoggedAsAnError()
    {
        Play.Start();
        var label = new GameObject("Label");
        label.transform.parent = UiManager.instance.transform;
        label.AddComponent<Text>();
        label.AddComponent<Image>();
        // The errors are logged while the component is added: the text switch names the object by
        // its path under the Canvas, the picture switch by its bare name.
        string log = Play.Logged(() => label.AddComponent<TextComponentSwitch>());
        Assert.Contains("ERROR: Canvas/Label 对象中文或英文字体描述为空", log);
        log = Play.Logged(() => label.AddComponent<PicComponentSwitch>());
        Assert.Contains("ERROR: Label 对象中文或英文字体描述为空", log);
    }
}
