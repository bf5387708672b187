/*
 * Shows the result screen from the prefs GameManager wrote. The GameOver string picks the failed
 * or the complete panel. On completion the screen may unlock the next level, adds a random reward
 * to TotalEarning, and offers the rate dialog until it is accepted. The buttons then load other
 * scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

    public GameObject levelFailed, levelComplete, loading;
    public Text earningTxt,timeTxt;
    
    private int reward;
    public GameObject RateUsdialog;
    void Awake()
    {
        Ads.instance.ShowAdmobBannerAd();
    }
	// Use this for initialization
	void Start () {
        if (PlayerPrefs.GetString("GameOver") == "LevelFailed")
        {
            Ads.instance.ShowUnityAd();
            levelFailed.SetActive(true);
        }
        if (PlayerPrefs.GetString("GameOver") == "LevelComplete")
        {
            Ads.instance.ShowAdmobInterstitialAd();
            levelComplete.SetActive(true);
            // A level is unlocked only when the newest unlocked level was just finished, capped at
            // 21. For example, UnlockedLevel 3 with Level 3 becomes 4, while replaying level 2
            // changes nothing.
            if (PlayerPrefs.GetInt("UnlockedLevel") == PlayerPrefs.GetInt("Level") && PlayerPrefs.GetInt("UnlockedLevel")<21)
            {
                PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
            }
            // The integer overload excludes the maximum, so the reward is 100 to 199.
            reward = Random.Range(100, 200);
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") + reward);

            // The RateUs pref stays 0 until RateusYesBtn sets it. Choosing No only hides the
            // dialog, so it returns on the next completion.
            if (PlayerPrefs.GetInt("RateUs") == 0)
            {
                RateUsdialog.SetActive(true);
            }
        }
        timeTxt.text = " " + PlayerPrefs.GetInt("Time")+" Sec";
        // On a failed level reward stays 0, so this shows $ 0.
        earningTxt.text=" $ " + reward;
	}
    public void MenuButton()
    {
        Ads.instance.ShowAdmobInterstitialAd();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main Menu");
    }
    public void NextButton()
    {
        loading.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Level Selection");
    }
    public void RestartButton()
    {
        loading.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlay");
    }

    public void RateusYesBtn()
    {
        PlayerPrefs.SetInt("RateUs", 1);
        Application.OpenURL("market://details?id=com.ralnezo.FarmingTractorSimulator");
        RateUsdialog.SetActive(false);
    }

    public void RateusNoBtn()
    {
        RateUsdialog.SetActive(false);
    }
}
