/*
 * Sits on a driven vehicle and turns trigger contacts into task progress held in count, which
 * percentagebar mirrors. Count grows as plants pass while the machine button is held, grows on a
 * timer at the crop loading point, and shrinks at the selling point. When count reaches its end,
 * the component sets GameManager.endPosition, and GameManager then shows the completion panel.
 * PerformAction and LeaveAction switch the towed machine's effects on and off. They are called
 * from GameManager's buttons, and LeaveAction also runs on leaving the wheat area. Start finds
 * GameManager on the object named HudCamera.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MachinesManager : MonoBehaviour
{

	public Image percentagebar;

	RaycastHit hit ; 
	Ray myRay;
	[HideInInspector]
	public GameManager GameManagerScript;
	GameObject gameplay;
	public GameObject Machine;
	/// <summary>
	/// Set in the inspector. A value of 1 means this vehicle tows a machine that works the plants.
	/// </summary>
	public int  machineActive;
    /// <summary>
    /// 1 while the machine button is held. GameManager sets it, and leaving the wheat trigger
    /// clears it.
    /// </summary>
    public int controlBtnPressed = 0;
    /// <summary>
    /// Task progress from 0 to 1, shown by percentagebar.
    /// </summary>
    public float count = 0f;
	GameObject hudCameraObj;
    public GameObject hand;

	void Start ()
	{		
        hudCameraObj = GameObject.Find("HudCamera");       
        GameManagerScript = (GameManager)hudCameraObj.GetComponent("GameManager");
        // Selling levels start full so that Sell can count down to zero.
        if (PlayerPrefs.GetInt("Level") == 7 || PlayerPrefs.GetInt("Level") == 14 || PlayerPrefs.GetInt("Level") == 21)
        {
            count = 1.0f;
        }
	}

	void OnTriggerEnter (Collider other)
	{
		// Making the body kinematic stops the vehicle in place. The animations are reached by
		// child index, so the hierarchy order must not change.
		if (other.name == "Crop Loading Point") {

			GetComponent<Rigidbody>().isKinematic = true;
            transform.parent.GetChild(0).GetChild(5).GetComponent<Animation>().Play("Crop");
            transform.parent.GetChild(0).GetChild(5).GetChild(0).gameObject.SetActive(true);
            transform.GetChild(14).GetChild(1).GetChild(1).GetComponent<Animation>().Play("fillingwheat");
            transform.GetChild(14).GetChild(1).GetChild(1).GetComponent<Animation>()["fillingwheat"].speed = 1;
            StartCoroutine("CropCount");
		}
		// Stops the vehicle, lifts the trolley and starts draining count.
		if (other.name == "SellingPoint") {
			
			GetComponent<Rigidbody>().isKinematic = true;
            transform.GetChild(14).GetChild(1).GetComponent<Animation>().Play("trolleylift");
			StartCoroutine ("Sell");
		}
        // Entering the wheat area shows the machine button. Machine vehicles hide child 5 and the
        // harvester hides child 8.
        if (other.name == "Wheat")
        {
            if (machineActive == 1)
            {
                transform.GetChild(5).gameObject.SetActive(false);
                GameManagerScript.machineControl.SetActive(true);
                if (PlayerPrefs.GetInt("Level") == 1)
                {
                    hand.SetActive(true);
                }
            }
            else if(PlayerPrefs.GetInt("Level") == 5 || PlayerPrefs.GetInt("Level") == 12 || PlayerPrefs.GetInt("Level") == 19)
            {
                transform.GetChild(8).gameObject.SetActive(false);
                GameManagerScript.machineControl.SetActive(true);
            }
        }
        // The fill is written before the increment, so the bar trails count by one step. Levels
        // 1–3 add 0.01, which is roughly 100 plants. Other levels add 0.003, which is about 334
        // plants. In levels 4, 11 and 18 plants stay active and can trigger again.
        if (other.tag == "plants")
        {
            if (machineActive == 1 && controlBtnPressed == 1)
            {
                if (PlayerPrefs.GetInt("Level") != 4 && PlayerPrefs.GetInt("Level") != 11 && PlayerPrefs.GetInt("Level") != 18)
                {
                    other.gameObject.SetActive(false);
                }
                percentagebar.fillAmount = count;
                if (count >= 1)
                {
                    GameManagerScript.endPosition = true;
                }
                if (PlayerPrefs.GetInt("Level") == 1 || PlayerPrefs.GetInt("Level") == 2 || PlayerPrefs.GetInt("Level") == 3)
                {
                    count += 0.01f;
                }
                else
                {
                    count += 0.003f;
                }                
            }
            else if (controlBtnPressed == 1)
            {
                if (PlayerPrefs.GetInt("Level") == 5 || PlayerPrefs.GetInt("Level") == 12 || PlayerPrefs.GetInt("Level") == 19)
                {
                    other.gameObject.SetActive(false);
                    percentagebar.fillAmount = count;
                    if (count >= 1)
                    {
                        GameManagerScript.endPosition = true;
                    }
                    count += 0.003f;
                }
            }
        }
	}	
	/// <summary>
	/// Leaving the wheat hides both buttons and stops the machine, so its effects cannot stay on
	/// outside the field.
	/// </summary>
	void OnTriggerExit (Collider other)
    {        
        if (other.name == "Wheat")
        {
            if (PlayerPrefs.GetInt("Level") == 1)
            {
                hand.SetActive(false);                
            }
            GameManagerScript.machineControl.SetActive(false);
            GameManagerScript.machineControlPressed.SetActive(false);            
            LeaveAction();
            controlBtnPressed = 0;
        }
    }


    /// <summary>
    /// Every 0.5 seconds of scaled time adds 0.03. Starting from 0, about 34 steps, roughly 17
    /// seconds, reach 1. Each step starts a fresh instance by name.
    /// </summary>
    IEnumerator CropCount()
    {
        yield return new WaitForSeconds(0.5f);
        percentagebar.fillAmount = count;
        if (count >= 1)
        {
            transform.parent.GetChild(5).GetChild(6).GetChild(0).gameObject.SetActive(false);
            GameManagerScript.endPosition = true;
            StopCoroutine("CropCount");

        }
        else
        {
            count += 0.03f;
            StartCoroutine("CropCount");
        }
    }

    /// <summary>
    /// Every 0.3 seconds removes 0.009. Starting from 1, about 112 steps, roughly 33 seconds, reach
    /// 0.
    /// </summary>
    IEnumerator Sell()
    {
        yield return new WaitForSeconds(0.3f);
        percentagebar.fillAmount = count;
        if (count <= 0)
        {            
           
            GameManagerScript.endPosition = true;
            StopCoroutine("Sell");
        }
        else
        {
            count -= 0.009f;
            StartCoroutine("Sell");
        }
    }

	/// <summary>
	/// Dispatches on the machine object's name. Cultivator and seeddril turn on the skid via the
	/// Skider child. The tanker and sprayer enable their first child. Levels 6, 13 and 20 enable
	/// this vehicle's own first child.
	/// </summary>
	public void PerformAction ()
	{
        if(Machine.transform.name == "Cultivator" || Machine.transform.name == "seeddril")
		Machine.transform.Find ("Skider").GetComponent<SkidSound> ().skidding = 1;
        if (Machine.transform.name == "Cultivator" || Machine.transform.name == "seeddril")
		Machine.transform.Find ("Skider").GetComponent<SkidSound> ().setSkid = true;
        if (Machine.transform.name == "water_tanker")
        {
            Machine.transform.GetChild(0).gameObject.SetActive(true);
        }

        if (Machine.transform.name == "Sprayer")
        {
            Machine.transform.GetChild(0).gameObject.SetActive(true);          
        }
        if (PlayerPrefs.GetInt("Level") == 6 || PlayerPrefs.GetInt("Level") == 13 || PlayerPrefs.GetInt("Level") == 20)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(true);
        }
	}

    /// <summary>
    /// Reverses PerformAction. Harvest levels skip the machine part and only touch the
    /// level-specific child.
    /// </summary>
    public void LeaveAction ()
    {

        if (PlayerPrefs.GetInt("Level") != 5 && PlayerPrefs.GetInt("Level") != 12 && PlayerPrefs.GetInt("Level") != 19)
        {
            if (Machine.transform.name == "Cultivator" || Machine.transform.name == "seeddril")
                Machine.transform.Find("Skider").GetComponent<SkidSound>().skidding = 0;
            if (Machine.transform.name == "Cultivator" || Machine.transform.name == "seeddril")
                Machine.transform.Find("Skider").GetComponent<SkidSound>().setSkid = false;
            if (Machine.transform.name == "water_tanker")
            {
                Machine.transform.GetChild(0).gameObject.SetActive(false);
            }

            if (Machine.transform.name == "Sprayer")
            {
                Machine.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        if (PlayerPrefs.GetInt("Level") == 6 || PlayerPrefs.GetInt("Level") == 13 || PlayerPrefs.GetInt("Level") == 20)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
