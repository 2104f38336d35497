/*
 * Starts the CSV table loads and reads saved progress once per application run. The static
 * hasLoaded makes every later Init, such as from a reloaded scene, return early.
 */
using Game.Frame;
using UnityEngine;

public class GameInit : MonoBehaviour
{
    void Awake()
    {
        Init();
    }

    static bool hasLoaded = false;

    public void Init()
    {
        var systemLanguage = Application.systemLanguage;
       
        if (hasLoaded)
        {
            print("Data Has Loaded");
            return;
        }

        CCSVFile<CTblConfig>.Instance.LoadAsync("Data/Config.csv");
        // The string table file is chosen from the system language.
        CCSVFile<CTblString>.Instance.LoadAsync(string.Format("Data/lang/{0}.csv", UtilityV2.GetLanguage(systemLanguage)));
        CCSVFile<CTblForbiddenWord>.Instance.LoadAsync("Data/ForbiddenWord.csv");

      
        hasLoaded = true;

        print("DataLoader success!");

        Singleton<GameData>.Instance.Load();
    }
}
