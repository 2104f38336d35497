using System.IO;
using UnityEngine;

namespace Game.Frame
{
    public static class UtilityV2
    {
        /// <summary>
        /// The language file's name: "zh" for Simplified Chinese and "en" otherwise, as PromoMgr maps it.
        /// </summary>
        public static string GetLanguage(SystemLanguage language)
        {
            return language == SystemLanguage.ChineseSimplified ? "zh" : "en";
        }

        /// <summary>
        /// The folder that downloaded files are kept in, made if missing.
        /// </summary>
        public static string GetLocalDirectory()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            return Application.persistentDataPath;
        }
    }
}
