/*
 * Works out once whether the device's system language is Chinese and offers the result through a
 * lazily created, lock-guarded singleton.
 */
using UnityEngine;

namespace Util
{
    public enum LanguageType
    {
        CN,   //中文
        EN,   //英语
    }
    public class LanguageUtil
    {
        private static LanguageUtil instance;
        public static LanguageUtil Instance
        {
            get
            {
                // Every read takes the lock, so creation and initialisation happen only once even
                // across threads.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new LanguageUtil();
                        // Initialised before it is returned, so no caller sees gameLanguage unset.
                        instance.InitLanguageUtil();
                    }
                    return instance;
                }
            }
        }
        private static readonly object lockObj = new object();

        /// <summary>
        /// Set once at creation and never refreshed, but public, so callers can override it.
        /// </summary>
        public LanguageType gameLanguage;
        public void InitLanguageUtil()
        {
            Debug.Log("获取系统语言类型");
            gameLanguage = GetLanguageType();
        }
        public LanguageType GetLanguageType()
        {
            // Any of the three Chinese values gives CN; every other language, including Unknown,
            // gives EN.
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.ChineseSimplified)
                return LanguageType.CN;
            else return LanguageType.EN;
        }
    }
}
