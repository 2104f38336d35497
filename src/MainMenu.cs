/*
 * Shows the best score only when a value above zero is saved. It also quits on Escape and opens
 * the LevelSelection scene from Play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Text bestScore;

    // Use this for initialization
    void Start()
    {
        // GetInt returns 0 when BestScore was never saved, which keeps the label hidden.
        bestScore.text = "BEST SCORE: " + PlayerPrefs.GetInt("BestScore").ToString();

        if (PlayerPrefs.GetInt("BestScore") > 0)
        {
            bestScore.enabled = true;
        }
        else
        {
            bestScore.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void Play()
    {
        SceneManager.LoadScene("LevelSelection");

    }
}
