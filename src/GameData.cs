/*
 * Holds progress and settings in memory, mirrors them to PlayerPrefs, and reads level data from
 * JSON resources. Load reads every saved field with defaults and must run before CannonUnlockList
 * is used. Save writes all fields back and flushes them, and UnlockHero and ChangeCoin call it
 * after each change. Missing level files fall back to default data instead of failing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Game.Frame;

public class GameData : Singleton<GameData>
{
    public LevelData m_LevelData;

    private static readonly int LEVEL_COMPLETED = 1;
    private static readonly int LEVEL_LOCK = -1;

    public int TotalLevel = 36;

    public int MaxLevelUnlock = 10;

    public int LevelSelected = 1;

    public int CannonSelected;

    /// <summary>
    /// Unlocked ids, persisted under the key HeroUnlockList as one semicolon-joined string.
    /// </summary>
    public List<int> CannonUnlockList;

    /// <summary>
    /// do cao
    /// </summary>
    public float Height;

    /// <summary>
    /// coin
    /// </summary>
    public int Coin;

    public bool SoundOn = true;

    /// <summary>
    /// Backed by its own key, sound, separate from the SoundOn field stored under SoundOn. The
    /// first read stores 1, so sound starts on.
    /// </summary>
    public bool soundIsOn
    {
        get
        {
            string key = "sound";
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 1);
            }
            return PlayerPrefs.GetInt(key) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("sound", value ? 1 : 0);
        }
    }

    public int BestScore;

    /// <summary>
    /// True only on the first read ever, because the read itself stores the key. Every later read
    /// returns false.
    /// </summary>
    public static bool isFirstPlay
    {
        get
        {
            string key = "isFirstPlay";
            bool isFirstPlay = !PlayerPrefs.HasKey(key);
            if (isFirstPlay)
            {
                PlayerPrefs.SetInt("isFirstPlay", 1);
            }

            return isFirstPlay;
        }
    }

   

    public void Load()
    {
        MaxLevelUnlock = PlayerPrefs.GetInt("MaxLevelUnlock", 10);
        LevelSelected = PlayerPrefs.GetInt("LevelSelected", 1);
        BestScore = PlayerPrefs.GetInt("BestScore", 0);
        Coin = PlayerPrefs.GetInt("Coin", 0);
        SoundOn = PlayerPrefs.GetInt("SoundOn", 1) == 1;
        CannonSelected = PlayerPrefs.GetInt("CannonSelected", 0);

        // The default "0" means id 0 starts unlocked. Each piece between semicolons must parse as
        // an integer.
        string heroUnlockList = PlayerPrefs.GetString("HeroUnlockList", "0");
        
        string[] splits = heroUnlockList.Split(';');
        CannonUnlockList = new List<int>();
        for(int i = 0; i < splits.Length; i++)
        {
            CannonUnlockList.Add(int.Parse(splits[i]));
        }
    }

    /// <summary>
    /// Duplicates are not checked; HasUnlockHero answers the same with them.
    /// </summary>
    public void UnlockHero(int heroId)
    {
        CannonUnlockList.Add(heroId);
        Save();
    }

    public bool HasUnlockHero(int heroId)
    {
        foreach(int id in CannonUnlockList)
        {
            if (id == heroId)
                return true;
        }

        return false;
    }

    public void Save()
    {
        PlayerPrefs.SetInt("MaxLevelUnlock", MaxLevelUnlock);
        PlayerPrefs.SetInt("LevelSelected", LevelSelected);
        PlayerPrefs.SetInt("Coin", Coin);
        PlayerPrefs.SetInt("CannonSelected", CannonSelected);
        PlayerPrefs.SetInt("BestScore", BestScore);
        PlayerPrefs.SetInt("SoundOn", SoundOn ? 1 : 0);

        // Joins ids with semicolons and no trailing one: [0, 3, 5] becomes 0;3;5, the form Load
        // splits back.
        string heroUnlockList = string.Empty;
        for (int i = 0; i < CannonUnlockList.Count; i++)
        {
            heroUnlockList += CannonUnlockList[i].ToString();
            if(i < CannonUnlockList.Count-1)
            {
                heroUnlockList += ";";
            }
        }


        PlayerPrefs.SetString("HeroUnlockList", heroUnlockList);
        // Writes to disk now rather than when the application quits.
        PlayerPrefs.Save();
    }

    public bool ChangeCoin(int bonusCoin, bool showEffect = false)
    {
        // Only spending is checked. With 5 coins, -8 is refused and nothing changes, while -5
        // leaves 0. Positive amounts are always added and saved.
        if (bonusCoin < 0 && Coin + bonusCoin < 0)
        {
            return false;
        }
        else
        {
            Coin += bonusCoin;
            Save();
            return true;
        }

    }


    public LevelConfig LoadLevelConfig()
    {
        TextAsset json = Resources.Load<TextAsset>("Levels/LevelConfig");
        if (json == null)
        {
            return new LevelConfig();
        }
        return JsonUtility.FromJson<LevelConfig>(json.text);
    }

    public void SaveLevelConfig(LevelConfig levelConfig)
    {
        // The path is relative to the working directory, and the file there is overwritten.
        string path = "Assets/Resources/Levels/LevelConfig.json";
        using (StreamWriter streamWriter = new StreamWriter(path, false))
        {
            streamWriter.Write(JsonUtility.ToJson(levelConfig));
            streamWriter.Close();
        }
    }


    public void LoadLevel(int levelID, bool editMode = false)
    {
        // Level ids are zero-padded to three digits: level 7 loads Levels/007.
        TextAsset json = Resources.Load<TextAsset>("Levels/" + string.Format("{0:000}", levelID));

        // A missing level file gives default data with 20 axes and 3 targets.
        if (json == null)
        {
            m_LevelData = new LevelData();
            m_LevelData.axeNum = 20;
            m_LevelData.targetNum = 3;
            return;
        }

        m_LevelData = JsonUtility.FromJson<LevelData>(json.text);
    }

}
