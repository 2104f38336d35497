using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The round's screen. It counts the axes thrown and the targets hit against the selected level,
/// shows the score, and shows the boss's health when the scene has a boss.
/// </summary>
public class UIGamePlay : MonoBehaviour
{
    [HideInInspector] public bool axeOver, lose, win;

    public Slider bossSlider;
    public Text scoreText;

    private LevelData m_LevelData;
    private int m_AxeUsed;
    private int m_TargetHit;
    private int m_Score;

    void Awake()
    {
        GameData.Instance.LoadLevel(GameData.Instance.LevelSelected);
        m_LevelData = GameData.Instance.m_LevelData;
        scoreText.text = "SCORE: " + m_Score;

        GameObject bossParent = GameObject.FindGameObjectWithTag("BossParent");
        BossScript boss = bossParent == null ? null : bossParent.GetComponent<BossScript>();
        bossSlider.gameObject.SetActive(boss != null);
        if (boss != null)
        {
            bossSlider.maxValue = boss.health;
            bossSlider.value = boss.health;
        }
    }

    /// <summary>
    /// One axe is thrown. Once all the level's axes are used, no more can be thrown.
    /// </summary>
    public void Axed()
    {
        m_AxeUsed++;
        if (m_AxeUsed >= m_LevelData.axeNum)
        {
            axeOver = true;
        }
    }

    /// <summary>
    /// A target is hit. A score above the best becomes the best and is saved, and the round is won
    /// once the level's targets are all hit.
    /// </summary>
    public void AddScore(int score)
    {
        m_Score += score;
        scoreText.text = "SCORE: " + m_Score;
        if (m_Score > GameData.Instance.BestScore)
        {
            GameData.Instance.BestScore = m_Score;
            GameData.Instance.Save();
        }

        m_TargetHit++;
        if (m_TargetHit >= m_LevelData.targetNum)
        {
            win = true;
        }
    }
}
