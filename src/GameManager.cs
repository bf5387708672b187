/*
 * Runs one gameplay level from stored preferences. Start reads the level, vehicle and control
 * choices from PlayerPrefs, picks which MachinesManager receives the machine button, and sets the
 * camera, the time limit and the objective. It then places the land and machinery for the level.
 * Levels follow a seven-task cycle, so 1–7, 8–14 and 15–21 set up the same task at the same step
 * of each block, with positions picked per block. Update drains the remaining time and turns
 * MachinesManager's endPosition flag into the paused completion panel. The ending buttons write
 * Earning, Time and GameOver to PlayerPrefs for the Game Over scene to read.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Found again by tag on every switchCameraFunction call and rotated there to aim the follow
    /// camera.
    /// </summary>
    [HideInInspector]
    public GameObject CameraTarget;

    public GameObject pauseMenu;
    /// <summary>
    /// While true, gameCalculation stops draining time. pauseFunction sets it and resumeFunction
    /// clears it.
    /// </summary>
    [HideInInspector]
    public bool isPause = false;

    /// <summary>
    /// The next camera preset (1–6) that switchCameraFunction will apply. It advances after each
    /// call and wraps from 6 back to 1.
    /// </summary>
    [HideInInspector]
    public int cameraPosition;

    /// <summary>
    /// vehicles is indexed by the "Vehicle" pref. machines is indexed 0–4 by task in SetMachinery.
    /// </summary>
    public GameObject[] vehicles,machines;

    /// <summary>
    /// One spawn point per block for machines[4] in the selling levels 7, 14 and 21.
    /// </summary>
    public Transform[] TrolleyPositions;

    /// <summary>
    /// gameCalculation picks index 0, 1 or 2, so this needs at least three entries.
    /// </summary>
    public string[] appreciationWords;
    public Text appreciationText;
    public GameObject Harvester;
    public Transform[] harvesterPositions;
    public GameObject cultivatedLand;
    public Transform[] CultLandPositions;
    public GameObject land;
    public Transform[] LandPositons;
    public GameObject CropLoadingPoint;
    public Transform[] CropLoadPointPositions;
    public GameObject sellingPoint;
    public Transform[] sellingPointPositions;

    public GameObject objective;
    /// <summary>
    /// Indexed by Level - 1, so level 1 reads entry 0 and level 21 reads entry 20.
    /// </summary>
    public string[] objectives;
    public Text objectiveText;

    public Sprite GreenWheat;
    public Sprite BrownWheat;
    
    public GameObject OutSideCamera;

   

    /// <summary>
    /// MachinesManager sets this when its progress count finishes. gameCalculation handles it once
    /// and resets it.
    /// </summary>
    [HideInInspector]
    public bool endPosition = false;
    /// <summary>
    /// Seconds left in the level, filled by setLevelValues and reduced every unpaused frame. On
    /// completion it is saved, truncated, as the Time pref.
    /// </summary>
    [HideInInspector]
    public float mytime;
    public GameObject machineControl, machineControlPressed;
    public Image fuelbar;
    
    [HideInInspector]
    public float timeBarValue;
    /// <summary>
    /// The starting value of mytime. It is kept as the denominator of the fuel bar fraction.
    /// </summary>
    [HideInInspector]
    public float totalTime;
    public GameObject fuelDialogue,insufficientCash,AppreciationPanel;
    [HideInInspector]
    public int earning;
    public Text TotalEarnig;
    /// <summary>
    /// The component on the driven vehicle or on the harvester, chosen in Start. MachineActivation
    /// and MachineDeactivation forward to it.
    /// </summary>
    [HideInInspector]
    public MachinesManager MachinesManagerScript;
    [HideInInspector]
    public SmoothFollowCSharp2 smoothFollowScript;
    public GameObject Loading;

    void Awake()
    {
        // GetInt returns 0 for a missing key, so a first run, or a balance of zero or less, is
        // seeded with 100. This is enough for two 50-cost refuels. Awake runs before Start, so the
        // text set in Start already shows the seeded value.
        if (PlayerPrefs.GetInt("TotalEarning") <= 0)
        {
            PlayerPrefs.SetInt("TotalEarning", 100);
        }
    }


	// Use this for initialization
	void Start () {
        Ads.instance.HideAdmobBannerAd();
        // Harvest levels 5, 12 and 19 drive the harvester instead of the chosen vehicle, so the
        // harvester's MachinesManager gets the button events.
        if (PlayerPrefs.GetInt("Level") == 5 || PlayerPrefs.GetInt("Level") == 12 || PlayerPrefs.GetInt("Level") == 19)
        {
            Harvester.SetActive(true);
            MachinesManagerScript = Harvester.GetComponent<MachinesManager>();
        }
        else
        {
            // The "Vehicle" pref is used directly as an index and must lie inside the vehicles
            // array.
            vehicles[PlayerPrefs.GetInt("Vehicle")].SetActive(true);
            MachinesManagerScript = vehicles[PlayerPrefs.GetInt("Vehicle")].GetComponent<MachinesManager>();
        }
        // Any value other than Tilt or Buttons leaves the steering setting as it was.
        if (PlayerPrefs.GetString("Control") == "Tilt")
        {
            RCC_Settings.instance.useAccelerometerForSteering = true;
        }
        if (PlayerPrefs.GetString("Control") == "Buttons")
        {
            RCC_Settings.instance.useAccelerometerForSteering = false;
        }
        // This must be looked up before switchCameraFunction, which writes distance and height
        // through it.
        smoothFollowScript = (SmoothFollowCSharp2)OutSideCamera.GetComponent("SmoothFollowCSharp2");
        // Starting at 1 makes the first call apply preset 1 and leaves 2 as the next preset.
        cameraPosition = 1;
        switchCameraFunction();
        //Getting values according to the level
        setLevelValues();
        // This is taken after setLevelValues so the bar starts full. For example, level 1 gives
        // 240 / 240 = 1.
        totalTime = mytime;
        timeBarValue = 1.0f;
        objective.SetActive(true);
        // WaitForSeconds counts scaled time, so the objective stays up longer if the game is
        // paused before five seconds pass.
        StartCoroutine("Delay");
        objectiveText.text = objectives[PlayerPrefs.GetInt("Level")-1];
        TotalEarnig.text = "" + PlayerPrefs.GetInt("TotalEarning");
        SetLandPlacement();
        SetMachinery();
    }
	
	// Update is called once per frame
	void Update () {
        gameCalculation();
	}

    /// <summary>
    /// Runs once per Start and only hides the objective panel.
    /// </summary>
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(5.0f);        
        objective.SetActive(false);

    }
    /// <summary>
    /// Land is shown and placed by block: levels 1–5 use point 0, 8–12 use point 1, and 15–19 use
    /// point 2. The other levels leave the land object as the scene has it.
    /// </summary>
    public void SetLandPlacement()
    {
        if (PlayerPrefs.GetInt("Level") < 6)
        {
            land.SetActive(true);
            land.transform.position = LandPositons[0].localPosition;
            land.transform.rotation = LandPositons[0].localRotation;
        }
        if (PlayerPrefs.GetInt("Level") > 7 && PlayerPrefs.GetInt("Level") < 13)
        {

            land.SetActive(true);            
            land.transform.position = LandPositons[1].position;
            land.transform.rotation = LandPositons[1].localRotation;

        }
		if (PlayerPrefs.GetInt("Level") > 14 && PlayerPrefs.GetInt("Level") < 20)
		{
			land.SetActive(true);
			land.transform.position = LandPositons[2].position;
			land.transform.rotation = LandPositons[2].localRotation;
		}
    }
    /// <summary>
    /// Picks the task by level: 1/8/15 use machines[0], 2/9/16 use machines[1] with cultivated
    /// land, and 3/10/17 use machines[2] with cultivated land. 4/11/18 use machines[3] on green
    /// wheat, 5/12/19 harvest brown wheat, 6/13/20 load crop from the parked harvester, and 7/14/21
    /// sell with the loaded trolley.
    /// </summary>
    public void SetMachinery()
    {
        if (PlayerPrefs.GetInt("Level") == 1 || PlayerPrefs.GetInt("Level") == 8 || PlayerPrefs.GetInt("Level") == 15)
        {
            machines[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("Level") == 2 || PlayerPrefs.GetInt("Level") == 9 || PlayerPrefs.GetInt("Level") == 16)
        {
            machines[1].SetActive(true);
            cultivatedLand.SetActive(true);
            if (PlayerPrefs.GetInt("Level") == 2)
            {
                cultivatedLand.transform.position = CultLandPositions[0].position;
                cultivatedLand.transform.rotation = CultLandPositions[0].rotation;
            }
            if (PlayerPrefs.GetInt("Level") == 9)
            {
                cultivatedLand.transform.position = CultLandPositions[1].position;
                cultivatedLand.transform.rotation = CultLandPositions[1].rotation;
            }
            if (PlayerPrefs.GetInt("Level") == 16)
            {
                cultivatedLand.transform.position = CultLandPositions[2].position;
                cultivatedLand.transform.rotation = CultLandPositions[2].rotation;
            }
        }
        if (PlayerPrefs.GetInt("Level") == 3 || PlayerPrefs.GetInt("Level") == 10 || PlayerPrefs.GetInt("Level") == 17)
        {
            machines[2].SetActive(true);
            cultivatedLand.SetActive(true);
            if (PlayerPrefs.GetInt("Level") == 3)
            {
                cultivatedLand.transform.position = CultLandPositions[0].position;
                cultivatedLand.transform.rotation = CultLandPositions[0].rotation;
            }
            if (PlayerPrefs.GetInt("Level") == 10)
            {
                cultivatedLand.transform.position = CultLandPositions[1].position;
                cultivatedLand.transform.rotation = CultLandPositions[1].rotation;
            }
            if (PlayerPrefs.GetInt("Level") == 17)
            {
                cultivatedLand.transform.position = CultLandPositions[2].position;
                cultivatedLand.transform.rotation = CultLandPositions[2].rotation;
            }
        }
        if (PlayerPrefs.GetInt("Level") == 4 || PlayerPrefs.GetInt("Level") == 11 || PlayerPrefs.GetInt("Level") == 18)
        {
            machines[3].SetActive(true);

            // Every child of land needs a SpriteRenderer. Here they are all shown as green wheat.
            for (int i = 0; i < land.transform.childCount; i++)
            {
                land.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
                land.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = GreenWheat;
            }
        }
        if (PlayerPrefs.GetInt("Level") == 5 || PlayerPrefs.GetInt("Level") == 12 || PlayerPrefs.GetInt("Level") == 19)
        {

            // Harvest levels reuse the same land children as brown wheat. The harvester itself was
            // enabled in Start.
            for (int i = 0; i < land.transform.childCount; i++)
            {
                land.transform.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
                land.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = BrownWheat;
            }
        }
        // The harvester appears as a parked prop with its car controller, arrow and
        // MachinesManager disabled. The driven machines[4] is what reacts to the crop loading
        // point.
        if (PlayerPrefs.GetInt("Level") == 6 || PlayerPrefs.GetInt("Level") == 13 || PlayerPrefs.GetInt("Level") == 20)
        {
            machines[4].SetActive(true);
            Harvester.SetActive(true);
            Harvester.GetComponent<RCC_CarControllerV3>().enabled = false;
            Harvester.transform.Find("Arrow").gameObject.SetActive(false);
            Harvester.GetComponent<MachinesManager>().enabled = false;
            CropLoadingPoint.SetActive(true);
            if (PlayerPrefs.GetInt("Level") == 6)
            {
                Harvester.transform.position = harvesterPositions[0].position;
                CropLoadingPoint.transform.position = CropLoadPointPositions[0].position;
            }
            if (PlayerPrefs.GetInt("Level") == 13)
            {
                Harvester.transform.position = harvesterPositions[1].position;
                CropLoadingPoint.transform.position = CropLoadPointPositions[1].position;
            }
            if (PlayerPrefs.GetInt("Level") == 20)
            {
                Harvester.transform.position = harvesterPositions[2].position;
                CropLoadingPoint.transform.position = CropLoadPointPositions[2].position;
            }

        }
        if (PlayerPrefs.GetInt("Level") == 7 || PlayerPrefs.GetInt("Level") == 14 || PlayerPrefs.GetInt("Level") == 21)
        {
            machines[4].SetActive(true);
            // Overrides the scene's local pose of this nested child for the selling levels. In
            // these levels MachinesManager also starts count at 1.
            machines[4].transform.GetChild(1).GetChild(1).localPosition = new Vector3(0.01002476f, 0.96f, 1.192189f);
            machines[4].transform.GetChild(1).GetChild(1).localScale = new Vector3(1f, 1f, 1f);
            sellingPoint.SetActive(true);
            if (PlayerPrefs.GetInt("Level") == 7)
            {
                machines[4].transform.position = TrolleyPositions[0].position;
                sellingPoint.transform.position = sellingPointPositions[0].position;
            }
            if (PlayerPrefs.GetInt("Level") == 14)
            {
                machines[4].transform.position = TrolleyPositions[1].position;
                sellingPoint.transform.position = sellingPointPositions[1].position;
            }
            if (PlayerPrefs.GetInt("Level") == 21)
            {
                machines[4].transform.position = TrolleyPositions[2].position;
                sellingPoint.transform.position = sellingPointPositions[2].position;
            }
        }
        
    }
    /// <summary>
    /// The fill is mytime / totalTime. For example, level 2 starts at 150 seconds, so after 75
    /// seconds the bar is at 0.5. Once the bar is at zero, timeScale 0 makes Time.deltaTime 0,
    /// which stops further draining until fuel is bought.
    /// </summary>
    public void gameCalculation()
    {
        if (isPause == false)
        {
            mytime = mytime - Time.deltaTime;
            fuelbar.fillAmount = mytime / totalTime;
            if (fuelbar.fillAmount <= 0)
            {
                fuelDialogue.SetActive(true);
                Time.timeScale = 0;
            }
        }
        // This is checked even while paused, so a finish reported during a pause still opens the
        // panel.
        if (endPosition == true)
        {
            endPosition = false;            
            Time.timeScale = 0;
            AppreciationPanel.SetActive(true);
            // The integer overload excludes its maximum, so this yields 0, 1 or 2.
            appreciationText.text = appreciationWords[Random.Range(0, 3)];
        }
       
    }
    /// <summary>
    /// timeScale is global and carries into the next scene, so it is restored before loading.
    /// Earning, Time and GameOver are the values GameOver.Start reads.
    /// </summary>
    public void ThankyouBtn()
    {
        Time.timeScale = 1;
        PlayerPrefs.SetInt("Earning", earning);
        PlayerPrefs.SetInt("Time", (int)mytime);
        PlayerPrefs.SetString("GameOver", "LevelComplete");
        Application.LoadLevel("Game Over");
    }

    /// <summary>
    /// Costs 50 of TotalEarning; for example, 120 becomes 70. setLevelValues then refills mytime to
    /// the level's full value. totalTime is unchanged, so the bar returns to full.
    /// </summary>
    public void FuelYesButton()
    {
        if (PlayerPrefs.GetInt("TotalEarning") >= 50)
        {
            PlayerPrefs.SetInt("TotalEarning", PlayerPrefs.GetInt("TotalEarning") - 50);
            TotalEarnig.text = "$ " + PlayerPrefs.GetInt("TotalEarning");
            fuelDialogue.SetActive(false);           
            resumeFunction();
            //set level values again
            setLevelValues();
        }
        else
        {
            // Time stays frozen with both panels open. OkButton then ends the level as failed.
            insufficientCash.SetActive(true);
        }
    }
    /// <summary>
    /// Declining fuel fails the level. It saves zero earning and zero time.
    /// </summary>
    public void FuelNoButton()
    {        
        Time.timeScale = 1;
        PlayerPrefs.SetInt("Earning", 0);
        PlayerPrefs.SetInt("Time", 0);
        PlayerPrefs.SetString("GameOver", "LevelFailed");
        Application.LoadLevel("Game Over");
    }

    public void OkButton()
    {
        Time.timeScale = 1;
        PlayerPrefs.SetInt("Earning", 0);
        PlayerPrefs.SetInt("Time", 0);
        PlayerPrefs.SetString("GameOver", "LevelFailed");
        Application.LoadLevel("Game Over");
    }

    /// <summary>
    /// timeScale 0 freezes physics, and isPause separately stops the time drain in Update.
    /// </summary>
    public void pauseFunction()
    {
        Ads.instance.ShowUnityAd();
        Time.timeScale = 0;
        isPause = true;
        pauseMenu.SetActive(true);
    }

    public void resumeFunction()
    {
        Time.timeScale = 1;
        isPause = false;
        pauseMenu.SetActive(false);
    }

    /// <summary>
    /// Restores the global time scale before leaving the scene.
    /// </summary>
    public void MenuFunction()
    {
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main Menu");
    }

    public void RestartFunction()
    {
        Time.timeScale = 1;
        Loading.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlay");
    }

    /// <summary>
    /// Swaps the button to its pressed look. Harvest levels skip PerformAction, but
    /// controlBtnPressed is still set, so MachinesManager collects plants.
    /// </summary>
    public void MachineActivation()
    {  
        machineControlPressed.SetActive(true);
        machineControl.SetActive(false);
        if (PlayerPrefs.GetInt("Level") != 5 && PlayerPrefs.GetInt("Level") != 12 && PlayerPrefs.GetInt("Level") != 19)
        {
            MachinesManagerScript.PerformAction();
        }
        MachinesManagerScript.controlBtnPressed = 1;
        if (PlayerPrefs.GetInt("Level") == 1)
        {
            // The tutorial hand only exists in level 1; it is the driven vehicle's hand, hidden or
            // not.
            MachinesManagerScript.hand.SetActive(false);
        }
    }
    /// <summary>
    /// Mirrors MachineActivation: restores the button and stops the machine's effects outside
    /// harvest levels.
    /// </summary>
    public void MachineDeactivation()
    {
        machineControlPressed.SetActive(false);
        machineControl.SetActive(true);
        if (PlayerPrefs.GetInt("Level") != 5 && PlayerPrefs.GetInt("Level") != 12 && PlayerPrefs.GetInt("Level") != 19)
        {
            MachinesManagerScript.LeaveAction();
        }
        MachinesManagerScript.controlBtnPressed = 0;
    }

    /// <summary>
    /// Applies the current preset and then advances. Preset 2 sets no rotation, so it keeps the 25°
    /// tilt from preset 1. Preset 6 is a near-overhead view (distance 2, height 15). Values outside
    /// 1–6 change nothing.
    /// </summary>
    public void switchCameraFunction()
    {
        CameraTarget = GameObject.FindWithTag("CameraTarget");
        switch (cameraPosition)
        {
            case 1:
                CameraTarget.transform.localRotation = Quaternion.Euler(25, 0, 0);
                smoothFollowScript.distance = 12;
                smoothFollowScript.height = 4;
                OutSideCamera.SetActive(true);
                cameraPosition += 1;
                break;
            case 2:                
                smoothFollowScript.distance = 8;
                smoothFollowScript.height = 3;
                cameraPosition += 1;
                break;
            case 3:
                CameraTarget.transform.localRotation = Quaternion.Euler(0, 80, 0);
                smoothFollowScript.distance = 14;
                smoothFollowScript.height = 3;
                cameraPosition += 1;
                break;
            case 4:
                CameraTarget.transform.localRotation = Quaternion.Euler(0, -80, 0);
                smoothFollowScript.distance = 14;
                smoothFollowScript.height = 3;
                cameraPosition += 1;
                break;
            case 5:
                CameraTarget.transform.localRotation = Quaternion.Euler(25, 0, 0);
                smoothFollowScript.distance = 21;
                smoothFollowScript.height = 7;
                cameraPosition += 1;
                break;
            case 6:
                CameraTarget.transform.localRotation = Quaternion.Euler(0, 0, 0);
                smoothFollowScript.distance = 2;
                smoothFollowScript.height = 15;
                cameraPosition = 1;              
                break;
        }
    }

    /// <summary>
    /// Sets the level's time limit in seconds. For example, level 9 gets 180. A level without a
    /// case leaves mytime as it was.
    /// </summary>
    private void setLevelValues()
    {
        switch (PlayerPrefs.GetInt("Level"))
        {
            case 0:
                mytime = 90;
                break;

            case 1:
                mytime = 240;//4 minutes				 
                break;
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			mytime = 150;//2:30  minutes	
				break;

			case 8:
				mytime = 240;//4 minutes
				break;
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
				mytime = 180;//3 minutes
				break;

			case 15:
				mytime = 240;//4 minutes				 
				break;
			case 16:
			case 17:
			case 18:
				mytime = 200;
				break;
			case 19:
				mytime = 200;//3:20  minutes	
				break;
            case 20:
                mytime = 200;
                break;
            case 21:
                mytime = 230;//3:50  minutes	
                break;
        }
    }
}
