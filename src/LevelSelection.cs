/*
 * Enables level buttons up to the UnlockedLevel pref and pages through three page objects.
 * Choosing a level stores it as Level and loads GamePlay.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour {

    public GameObject[] Levels, pages;
    public GameObject loading;
    public int levelNum=1;
    public int pageNo;
    private int unlockLevelNum=0;


	// Use this for initialization
	void Start () {
        // On a first run the pref reads 0, so level 1 is unlocked.
        if (PlayerPrefs.GetInt("UnlockedLevel") == 0)
        {
            PlayerPrefs.SetInt("UnlockedLevel", 1);
        }
        setLevels();
	}
    private void setLevels()
    {
        // Button i is level i + 1. Each unlocked one is enabled and its child at index 1 is
        // hidden. Levels needs at least UnlockedLevel entries, and GameOver caps that at 21.
        for (int i = 0; i < PlayerPrefs.GetInt("UnlockedLevel"); i++)
        {
            Levels[i].GetComponent<UnityEngine.UI.Button>().enabled = true;
            Levels[i].transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// GameManager and MachinesManager read this Level pref in the loaded scene.
    /// </summary>
    public void LoadLevel(int levelNumber)
    {
        PlayerPrefs.SetInt("Level", levelNumber);
        loading.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlay");
    }

    public void BackButton()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Vehicle Selection");
    }
    /// <summary>
    /// Wraps from page 0 to page 2, which assumes exactly three pages.
    /// </summary>
    public void LeftBtn()
    {
        if (pageNo == 0)
        {
            pageNo = 2;
        }
        else
        {
            pageNo--;
        }
        InActiveAll();
        setPageActive();
    }
    /// <summary>
    /// Wraps from page 2 back to page 0.
    /// </summary>
    public void RightBtn()
    {
        if (pageNo == 2)
        {
            pageNo = 0;
        }
        else
        {
            pageNo++;
        }
        InActiveAll();
        setPageActive();
    }
    /// <summary>
    /// Hides all three pages before setPageActive shows only the current one.
    /// </summary>
    public void InActiveAll()
    {
        for (int i = 0; i < 3; i++)
        {
            pages[i].SetActive(false);
        }
    }

    public void setPageActive()
    {
        pages[pageNo].SetActive(true);
    }
}
