/*
 * Title menu. Start asks Ads to show its banner, Play shows the loading object and opens Vehicle
 * Selection, the link buttons open the inspector-set URLs, and Exit quits.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{

    public string rateUsLink,moreAppsLink;
    public GameObject Loading;

    void Start()
    {
        Ads.instance.ShowAdmobBannerAd();
    }

    public void Play()
    {
        Loading.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Vehicle Selection");
    }

    public void MoreApps()
    {
        Application.OpenURL(moreAppsLink);
    }

    public void RateUs()
    {
        Application.OpenURL(rateUsLink);
    }

    public void Exit()
    {
        Application.Quit();
    }
}
