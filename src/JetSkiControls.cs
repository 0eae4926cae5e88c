/*
 * Runs one jet-ski level. Start builds the chosen mode's environment and ring spawn points, adds
 * level time and applies the stored control and audio settings. Update runs the level-0 tutorial
 * hints, the four-light countdown, the clock, the speedometer needle and the end-of-run checks.
 * FixedUpdate moves the rigidbody and applies throttle and steering from keys, on-screen button
 * flags or the accelerometer. StartGame gates the clock and the controls: LightsControl4 or delay
 * sets it, and running out of health, running out of time or skip clears it. A run ends through
 * GameOver, which shows the failure panel once, or through the public MissionAccomplished flag,
 * which shows the completion panel two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Sits on the jet-ski root. This transform yaws and moves through its Rigidbody, while child 0 is
/// the body that leans.
/// </summary>
public class JetSkiControls : MonoBehaviour
{
    /// <summary>
    /// Speed in units per second: positive moves along transform.forward and negative reverses. The
    /// throttle caps keep it between about -10.2 and 25.1, and collisions overwrite it with 2, 8 or
    /// 0.
    /// </summary>
    public float speed;
    /// <summary>
    /// Lean in degrees about child0's local z axis. Key and button steering moves it 2 per step
    /// within about -32 to 32. Tilt steering sets it to -25 times the accelerometer x reading.
    /// </summary>
    public float tilt;
    /// <summary>
    /// Index in InsPos of the next ring spawn point. RingInstantiation reads it and then advances
    /// it.
    /// </summary>
    public int count;
    public Transform child0;
    /// <summary>
    /// Direction of the current key or button turn; FixedUpdate never leaves both true. They select
    /// the turning rate for the lean smoothing.
    /// </summary>
    bool right, left;
    /// <summary>
    /// Hold states of the on-screen buttons, set and cleared by the Down/Up handlers in
    /// UI_MANAGEMENT.
    /// </summary>
    bool SpeedCheck,DecelerateCheck, BrakeCheck,TurnRightCheck,TurnLeftCheck,TurnRightAcc,TurnLeftAcc;
    /// <summary>
    /// GameOverCheck and MACheck make the failure and completion handling in Update run once per
    /// scene load.
    /// </summary>
    private bool GameOverCheck = true,MACheck= true,StartGame;
    public GameObject Ring;
    /// <summary>
    /// Ring spawn points. Start fills it from the children of the active level's holder, in child
    /// order.
    /// </summary>
    public List<Transform> InsPos;
    /// <summary>
    /// Panels by index: 0 is shown during play, 1 by Pause, 2 by GameFailed, 3 by LevelCompleted
    /// and 5 by LoadingPanel. Every one of these methods hides index 4.
    /// </summary>
    public GameObject[] MenuPanel;
    /// <summary>
    /// Tutorial overlays on level 0, stepped through by clicks. HintsInt is the index of the one
    /// showing.
    /// </summary>
    public GameObject[] Hints;
    /// <summary>
    /// The four countdown lights, lit in turn by LightsControl1 to 3 and all cleared by
    /// LightsControl4.
    /// </summary>
    public GameObject[] Lights;
    Vector3 InitialPos;
    bool LightsCheck;
    int HintsInt, LightsInt;
    public Transform speedoMeterNeedle;
    public float[] needleRotations;
    public int neddleIndex;
    public int[] LevelRings;

    public GameObject Music;
    public GameObject ButtonClick;
    public Sprite[] Sounds; 
    public AudioClip Button;
    public GameObject Button1, Button2;
    /// <summary>
    /// Environment prefabs for modes 1, 2 and 3, indexed by MenuManager.CurrentLevel.
    /// </summary>
    public GameObject[] EnvMod1;
    public GameObject[] EnvMod2;
    public GameObject[] EnvMod3;
    public GameObject[] JetSkiPart;
    /// <summary>
    /// Boat variants already in the scene. Start enables the one at MenuManager.TexInt.
    /// </summary>
    public GameObject[] selactedBoat;
    public bool GameOver, MissionAccomplished;
    /// <summary>
    /// Remaining seconds. The inspector value is a base to which Start adds a per-level, per-mode
    /// amount.
    /// </summary>
    public float TimeLeft;
    /// <summary>
    /// health is the number of hurdle hits absorbed: starting at 2, the third hit stops the ski.
    /// noOfPlay caps rewarded-video continues at the starting 3.
    /// </summary>
    int health = 2,noOfPlay = 3;
    public Text Clock, Collectables;
    /// <summary>
    /// Spawn-point holders per level for each mode. Only the current level's holder is activated
    /// and read.
    /// </summary>
    public Transform[] InsPositions;
    public Transform[] InsPositionsM2;
    public Transform[] InsPositionsM3;
    public GameObject finishLine;
    /// <summary>
    /// Continue-by-video offer. While it is active, the timeout branch in Update keeps the ski
    /// stopped.
    /// </summary>
    public GameObject rewardDialog;
    // Use this for initialization
    void Awake()
    {
    }

    /// <summary>
    /// Runs once per scene load. Restart therefore rebuilds the environment and adds the level time
    /// to the inspector base again.
    /// </summary>
    void Start()
    { health = 2;
        selactedBoat[MenuManager.TexInt].SetActive(true);
        // TiltCont 1 means accelerometer steering, so the on-screen turn buttons are hidden. Any
        // other value, including the unset default of 0, shows them.
        if (PlayerPrefs.GetInt("TiltCont") == 1)
        {
            Button1.SetActive(false);
            Button2.SetActive(false);
        }
        else
        {
            Button1.SetActive(true);
            Button2.SetActive(true);
        }

        // IsMusic and IsSound store 1 for muted. A missing key reads as 0, so audio plays by
        // default.
        if (PlayerPrefs.GetInt("IsMusic") == 1)
        {
            Music.GetComponent<AudioSource>().mute = true;
        }
        else
        {
            Music.GetComponent<AudioSource>().mute = false;
        }
        if (PlayerPrefs.GetInt("IsSound") == 1)
        {
            ButtonClick.GetComponent<AudioSource>().mute = true;
        }
        else
        {
            ButtonClick.GetComponent<AudioSource>().mute = false;
        }
        // The mode selects the prefab array and the holder array. A mode other than 1, 2 or 3
        // instantiates nothing and adds nothing to InsPos.
        if (MenuManager.mode == 1)
        {
            // The prefab is placed at its own stored position and rotation, so the level layout
            // lives in the prefab.
            Instantiate(EnvMod1[MenuManager.CurrentLevel], EnvMod1[MenuManager.CurrentLevel].transform.position, EnvMod1[MenuManager.CurrentLevel].transform.rotation);
            // Only the pass where i equals CurrentLevel does any work. A CurrentLevel of 10 or
            // more adds no spawn points.
            for (int i = 0; i < 10; i++)
            {
                if (i == MenuManager.CurrentLevel)
                {
                    InsPositions[i].gameObject.SetActive(true);
                    for (int j = 0; j < InsPositions[MenuManager.CurrentLevel].childCount; j++)
                    {
                        InsPos.Add(InsPositions[MenuManager.CurrentLevel].transform.GetChild(j));
                    }
                }
            }
            // Only mode 1 shows the finish line; modes 2 and 3 hide it.
            finishLine.SetActive(true);
        }
       else if (MenuManager.mode == 2)
        {
            
            Instantiate(EnvMod2[MenuManager.CurrentLevel], EnvMod2[MenuManager.CurrentLevel].transform.position, EnvMod2[MenuManager.CurrentLevel].transform.rotation);
            for (int i = 0; i < 10; i++)
            {
                if (i == MenuManager.CurrentLevel)
                {
                    InsPositionsM2[i].gameObject.SetActive(true);
                    for (int j = 0; j < InsPositionsM2[MenuManager.CurrentLevel].childCount; j++)
                    {
                        InsPos.Add(InsPositionsM2[MenuManager.CurrentLevel].transform.GetChild(j));
                    }
                }
            }
            finishLine.SetActive(false);
        }
       else if (MenuManager.mode == 3)
        {
            Instantiate(EnvMod3[MenuManager.CurrentLevel], EnvMod3[MenuManager.CurrentLevel].transform.position, EnvMod3[MenuManager.CurrentLevel].transform.rotation);
            for (int i = 0; i < 10; i++)
            {
                if (i == MenuManager.CurrentLevel)
                {
                    InsPositionsM3[i].gameObject.SetActive(true);
                    for (int j = 0; j < InsPositionsM3[MenuManager.CurrentLevel].childCount; j++)
                    {
                        InsPos.Add(InsPositionsM3[MenuManager.CurrentLevel].transform.GetChild(j));
                    }
                }
            }
            finishLine.SetActive(false);
        }

        
        HintsInt = 0;
        LightsCheck = true;
        // Pause and GameFailed leave timeScale at 0, so it is restored here and a loaded run never
        // starts frozen.
        Time.timeScale = 1;
        count = 0;
        if (!StartGame && MenuManager.CurrentLevel == 0)
        {
            if (!Hints[0].activeSelf)
            {
                Hints[0].SetActive(true);
            }
        }
        speed = 0f;
        tilt = 0f;
        right = false;
        left = false;
        // The ski root must have at least one child, because FixedUpdate rotates this one.
        child0 = transform.GetChild(0);
        GameOver = false;
        MissionAccomplished = false;
        StartGame = false;

        // Adds time by level and mode. Example: level 2 in mode 2 adds 25, so an inspector base of
        // 30 becomes 55 seconds. Levels outside 0 to 9 add nothing.
        if (MenuManager.CurrentLevel == 0)
        {
            if (MenuManager.mode == 1)
            {
                TimeLeft = TimeLeft + 5f;
            }
            if (MenuManager.mode == 2)
            {
                TimeLeft = TimeLeft + 5f;
            }
            if (MenuManager.mode == 3)
            {
                TimeLeft = TimeLeft + 23f;
            }

        }
        else if (MenuManager.CurrentLevel == 1)
        {
            if (MenuManager.mode == 1)
            {
                TimeLeft = TimeLeft + 7f;
            }
            if (MenuManager.mode == 2)
            {
                TimeLeft = TimeLeft + 7f;
            }
            if (MenuManager.mode == 3)
            {
                TimeLeft = TimeLeft + 40f;
            }

        }
        else if (MenuManager.CurrentLevel == 2)
        {
            if (MenuManager.mode == 1)
            {
                TimeLeft = TimeLeft + 10f;
            }
            if (MenuManager.mode == 2)
            {
                TimeLeft = TimeLeft + 25f;
            }
            if (MenuManager.mode == 3)
            {
                TimeLeft = TimeLeft + 58f;
            }

        }
        else if (MenuManager.CurrentLevel == 3)
        {
            if (MenuManager.mode == 1)
            {
                TimeLeft = TimeLeft + 20f;
            }
            if (MenuManager.mode == 2)
            {
                TimeLeft = TimeLeft + 40f;
            }
            if (MenuManager.mode == 3)
            {
                TimeLeft = TimeLeft + 78f;
            }

        }
        else if (MenuManager.CurrentLevel == 4)
        {
            if (MenuManager.mode == 1)
            {
                TimeLeft = TimeLeft + 30f;
            }
            if (MenuManager.mode == 2)
            {
                TimeLeft = TimeLeft + 45f;
            }
            if (MenuManager.mode == 3)
            {
                TimeLeft = TimeLeft + 98f;
            }

        }
        else if (MenuManager.CurrentLevel == 5)
        {
            if (MenuManager.mode == 1)
            {
                TimeLeft = TimeLeft + 40f;
            }
            if (MenuManager.mode == 2)
            {
                TimeLeft = TimeLeft + 50f;
            }
            if (MenuManager.mode == 3)
            {
                TimeLeft = TimeLeft + 80f;
            }

        }
        else if (MenuManager.CurrentLevel == 6)
        {
            if (MenuManager.mode == 1)
            {
                TimeLeft = TimeLeft + 40f;
            }
            if (MenuManager.mode == 2)
            {
                TimeLeft = TimeLeft + 40f;
            }
            if (MenuManager.mode == 3)
            {
                TimeLeft = TimeLeft + 80f;
            }

        }
        else if (MenuManager.CurrentLevel == 7)
        {
            if (MenuManager.mode == 1)
            {
                TimeLeft = TimeLeft + 50f;
            }
            if (MenuManager.mode == 2)
            {
                TimeLeft = TimeLeft + 40f;
            }
            if (MenuManager.mode == 3)
            {
                TimeLeft = TimeLeft + 80f;
            }

        }
        else if (MenuManager.CurrentLevel == 8)
        {
            if (MenuManager.mode == 1)
            {
                TimeLeft = TimeLeft + 60f;
            }
            if (MenuManager.mode == 2)
            {
                TimeLeft = TimeLeft + 40f;
            }
            if (MenuManager.mode == 3)
            {
                TimeLeft = TimeLeft + 80f;
            }

        }
        else if (MenuManager.CurrentLevel == 9)
        {
            if (MenuManager.mode == 1)
            {
                TimeLeft = TimeLeft + 70f;
            }
            if (MenuManager.mode == 2)
            {
                TimeLeft = TimeLeft + 50f;
            }
            if (MenuManager.mode == 3)
            {
                TimeLeft = TimeLeft + 90f;
            }

        }
		AdsManager.Instance.ShowBannerAtBottom();
    }

    // Update is called once per frame
    void Update()
    {
		
        // Passes speed scaled by 1/6 to Hose.m_Power, so a speed of 24 gives 4.
        Hose.m_Power = speed/6f;
        Collectables.text = HurdleCont.Temp.ToString();

        // While the accelerate button is held between speeds 2 and 25, the needle eases toward -80
        // degrees. The Slerp fraction is small, for example 0.002 at speed 20, so the needle
        // creeps.
        if (speed <= 25 && SpeedCheck && speed > 2) {
            speedoMeterNeedle.rotation = Quaternion.Slerp(speedoMeterNeedle.rotation, Quaternion.Euler(0, 0, -80), speed * 0.0001f);
        }
        // A speed of exactly 2 is what boundary collisions set, so a boundary hit snaps the needle
        // straight to 75 degrees.
        if (speed == 2) {
            speedoMeterNeedle.rotation = Quaternion.Slerp(speedoMeterNeedle.rotation, Quaternion.Euler(0, 0, 75), 1.0f);
		}
        // Slowing or braking moves the needle 10 percent of the remaining angle toward 85 degrees
        // each frame.
        if (DecelerateCheck || BrakeCheck)
        {
            speedoMeterNeedle.rotation = Quaternion.Slerp(speedoMeterNeedle.rotation, Quaternion.Euler(0, 0, 85), 0.1f);
        }

        // On level 0 the countdown waits for the hints to finish. Other levels start it on the
        // first frame.
        if (MenuManager.CurrentLevel == 0)
        {
            // Application.loadedLevel is the current scene's build index, and hints step only in
            // scene 2. Once HintsInt reaches Hints.Length, or in any other scene, the else branch
            // starts the lights.
            if (!StartGame && Application.loadedLevel == 2 && HintsInt < Hints.Length)
            {
                // Each click closes the showing hint and opens the next one. A click while the
                // current hint is hidden does nothing.
                if (Input.GetMouseButtonDown(0))
                {
                    if (Hints[HintsInt].activeSelf)
                    {
                        Hints[HintsInt].SetActive(false);
                        HintsInt++;
                        if (HintsInt < Hints.Length)
                        {
                            Hints[HintsInt].SetActive(true);
                        }
                    }
                }
            }

            else
            {
                // The lights are scheduled once and run one second apart. LightsControl4 sets
                // StartGame, which starts the clock and the controls.
                if (LightsCheck)
                {
                    Lights[0].SetActive(true);
                    Invoke("LightsControl1", 1.0f);
                    Invoke("LightsControl2", 2.0f);
                    Invoke("LightsControl3", 3.0f);
                    Invoke("LightsControl4", 4.0f);
                    LightsCheck = false;
                }
            }
        }
        else
        {
            if (LightsCheck)
            {
                Lights[0].SetActive(true);
                Invoke("LightsControl1", 1.0f);
                Invoke("LightsControl2", 2.0f);
                Invoke("LightsControl3", 3.0f);
                Invoke("LightsControl4", 4.0f);
                LightsCheck = false;
            }
        }
        if (TimeLeft > 0)
        {
            // The clock runs only after the countdown and freezes once the mission is
            // accomplished.
            if (StartGame && !MissionAccomplished)
            {
                TimeLeft -= Time.deltaTime;
            }
        }
        else if(rewardDialog.activeSelf || (Advertisement.IsReady("rewardedVideo") && noOfPlay > 0 && !GameOver))
        {
            // At zero time, a continue is offered if the dialog is already open, or if a rewarded
            // video is ready, plays remain and the run has not failed. Each frame the dialog is
            // open, speed and TimeLeft are pinned at 0.
            StartGame = false;
            speed = 0.0f;
            TimeLeft = 0;
            rewardDialog.SetActive(true);

        }
		else {
			// Otherwise the timeout ends the run, and the check below acts on it in the same
			// frame.
			GameOver = true;
            TimeLeft = 0;
		}
        // Shows two decimals, so 12.3456 displays as 12.35.
        Clock.text = TimeLeft.ToString("F2");

        // GameOver stays true after it is set, so GameOverCheck limits GameFailed to a single
        // call.
        if (GameOver && GameOverCheck)
        {
            GameFailed();
            GameOverCheck = false;
        }
        if (MissionAccomplished && MACheck)
        {
            // The completion panel opens two seconds later, and MACheck stops it being scheduled
            // again.
            Invoke("LevelCompleted", 2f);
            MACheck = false;
        }
        if (Input.GetKeyDown(KeyCode.F)){
            GameOver = true;
        }
    }

    /// <summary>
    /// Speed changes by a fixed amount per physics step, not per second. With a 0.02 s step,
    /// holding the throttle adds 5 units per second.
    /// </summary>
    void FixedUpdate()
    {
		if (Input.GetKey (KeyCode.Escape)) { 
			Application.Quit ();
		}
        // Both branches cover the same distance. For example, speed -4 moves 4 units per second
        // backwards.
        if (speed >= 0)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this moves speed times
            // the step.
            GetComponent<Rigidbody>().MovePosition(transform.position + transform.forward * (speed * Time.deltaTime));
        }
        else
        {
            GetComponent<Rigidbody>().MovePosition(transform.position + (-transform.forward) * (-speed) * Time.deltaTime);
        }

        if (StartGame)
        {
            if (PlayerPrefs.GetInt("TiltCont") == 0)
            {
                // With neither turn button nor turn key held, the lean returns toward 0 in steps of
                // 2. It can overshoot by up to 1 when tilt is odd.
                if (!TurnLeftCheck && !TurnRightCheck && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.D))
                {
                    if (tilt > 0)
                    {
                        tilt = tilt - 2;
                    }
                    else if (tilt < 0)
                    {
                        tilt = tilt + 2;
                    }
                }

                // Each lean is a Slerp from identity, not from the current pose. Slerp clamps its
                // fraction at 1, so with a 0.02 s step both 100 and 50 times deltaTime reach 1 and
                // the body takes the tilt angle directly.
                if (right || TurnRightCheck)
                {
                    child0.transform.localRotation = Quaternion.Slerp(Quaternion.identity, Quaternion.Euler(Vector3.forward * tilt), 100 * Time.deltaTime);
                }
                else if (left || TurnLeftCheck)
                {
                    child0.transform.localRotation = Quaternion.Slerp(Quaternion.identity, Quaternion.Euler(Vector3.forward * tilt), 100 * Time.deltaTime);
                }
                else
                {
                    child0.transform.localRotation = Quaternion.Slerp(Quaternion.identity, Quaternion.Euler(Vector3.forward * tilt), 50 * Time.deltaTime);
                }
            }

            // Brake moves speed 1 toward 0 per step, so 3 becomes 2, then 1, then 0.
            if (BrakeCheck)
            {
                if (speed < 0)
                {
                    speed = speed + 1;
                }
                else if (speed > 0)
                {
                    speed = speed - 1;
                }
                else if (speed == 0)
                {
                    speed = 0;
                }

            }
            // Adds 0.1 per step while speed is at most 25, so the top reached is about 25.1. If
            // brake and throttle are held together, both apply.
            if (Input.GetKey(KeyCode.W) || (SpeedCheck == true))
            {
                if (speed <= 25.0f)
                {
                    speed = speed + 0.1f;
                }
            }

            // Slowing and reversing share this branch: it takes 0.2 per step, down to about -10.2.
            if (Input.GetKey(KeyCode.S) || DecelerateCheck)
            {
                if (speed >= -10.0f)
                {
                    speed = speed - 0.2f;
                }

            }
            if (PlayerPrefs.GetInt("TiltCont") == 0)
            {
                if (Input.GetKey(KeyCode.D) || TurnRightCheck)
                {

                    // A right turn leans negative. Tilt drops only while it is between -30 and 32,
                    // so it stops at -32, while the 1.5-degree yaw per step applies regardless.
                    if (tilt <= 32 && tilt >= -30)
                    {
                        tilt = tilt - 2;
                    }
                    transform.Rotate(0, 1.5f, 0);
                    // Marks right as the active turn for the lean smoothing and clears left.
                    if (right == false)
                    {
                        right = true;
                        left = false;
                    }
                }
                else
                {
                    if (right)
                        right = false;
                }

                // Mirrors the right turn. If both directions are held, the yaws and tilt changes
                // cancel and left ends up as the flagged turn.
                if (Input.GetKey(KeyCode.A) || TurnLeftCheck)
                {

                    if (tilt >= -32 && tilt <= 30)
                    {
                        tilt = tilt + 2;
                    }
                    transform.Rotate(0, -1.5f, 0);
                    if (left == false)
                    {
                        left = true;
                        right = false;
                    }
                }
                else
                {
                    if (left)
                        left = false;
                }
            }
            if (PlayerPrefs.GetInt("TiltCont") == 1)
            {
                float accelaration = Input.acceleration.x;
                // Past 0.5 in either direction, the reading is pulled deltaTime/6 of the way
                // toward full ±1. For example, 0.8 with a 0.02 s step becomes about 0.8007.
                if (accelaration < -0.5 && accelaration < 0.0f)
                {
                    accelaration = Mathf.Lerp(accelaration, -1.0f, Time.deltaTime / 6.0f);
                }
                else if (accelaration > 0.5f)
                {
                    accelaration = Mathf.Lerp(accelaration, 1.0f, Time.deltaTime / 6.0f);
                }

                // A reading of 0.4 gives a tilt of -10 degrees and a yaw of 0.6 degrees per step.
                tilt = -accelaration * 25f;
                transform.Rotate(0, accelaration * 1.5f, 0);
                child0.transform.localRotation = Quaternion.Slerp(Quaternion.identity, Quaternion.Euler(Vector3.forward * tilt), 100 * Time.deltaTime);
            }
        }

	}
   
	/// <summary>
	/// A boundary hit, on the collider or its parent, drops speed to 2. A hurdle drops speed to 8
	/// and costs health. With health already at 0, a hurdle stops the run and either opens the
	/// continue dialog or sets GameOver.
	/// </summary>
	void OnCollisionEnter(Collision other)
	{
        if (other.transform.parent != null && other.transform.parent.tag == "Boundary")
        {
            speed = 2;
        }
		if (other.transform.tag == "Boundary") {
			speed = 2;
		
		}

        if (other.gameObject.tag == "hurdle")
        {
            speed = 8;
                // Untagging the hurdle and disabling its collider keep it from counting twice.
                other.gameObject.tag = "Untagged";
            other.gameObject.GetComponent<Collider>().enabled = false;
            if (health > 0)
            {
                health--;
            } else if (health == 0)
            {
                speed = 0.0f;
                StartGame = false;
                // Uses the same conditions as the timeout offer in Update: the video must be ready
                // and plays must remain.
                if (Advertisement.IsReady("rewardedVideo") && noOfPlay > 0)
                {
                    rewardDialog.SetActive(true);

                }
                else
                {
                    GameOver = true;
                }
                
            }
           
        }
      
	}
    /// <summary>
    /// Continue button. It spends one play, shows the video if it is ready, and resumes through
    /// delay one second later, shown or not. Invoke uses scaled time, so it fires only while
    /// timeScale is above 0.
    /// </summary>
    public void watchToResume()
    {
        
        noOfPlay--;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo");
        }
        
        Invoke("delay", 1.0f);
    }
    
    /// <summary>
    /// Restores health to 2. If under 10 seconds remain it adds 10, so 0 after a timeout becomes
    /// 10, while 12 stays 12. Speed stays at the 0 set when the ski stopped.
    /// </summary>
    void delay()
    {
        StartGame = true;
        Time.timeScale = 1;
        rewardDialog.SetActive(false);
        health = 2;
        if (TimeLeft < 10)
        {
            TimeLeft = TimeLeft + 10;
        }
    }
    /// <summary>
    /// Declines the continue. The GameOver check in Update then calls GameFailed once.
    /// </summary>
    public void skip()
    {
        StartGame = false;
        rewardDialog.SetActive(false);
        GameOver = true;
    }
  
    /// <summary>
    /// count must be below InsPos.Count whenever this is called.
    /// </summary>
    public void RingInstantiation()
    {
        
            Instantiate(Ring, InsPos[count].position, InsPos[count].rotation);
            count++;
        
 
    }
    /// <summary>
    /// Each light comes on only if the previous one is lit, so the chain halts if an earlier light
    /// goes off.
    /// </summary>
    public void LightsControl1()
    {
        if (Lights[0].activeSelf)
        {
            Lights[1].SetActive(true);
        }

    }
    public void LightsControl2()
    {
        if (Lights[1].activeSelf)
        {
            Lights[2].SetActive(true);
        }
    }
    public void LightsControl3()
    {
        if (Lights[2].activeSelf)
        {
            Lights[3].SetActive(true);
        }
    }
    /// <summary>
    /// The run starts even if light 0 is already off; only the clearing depends on it.
    /// </summary>
    public void LightsControl4()
    {
        if (Lights[0].activeSelf)
        {
            Lights[0].SetActive(false);
            Lights[1].SetActive(false);
            Lights[2].SetActive(false);
            Lights[3].SetActive(false);
        }
        LightsCheck = false;
        StartGame = true;
    }
    /// <summary>
    /// Shows the pause panel and requests an ad unless removads holds a non-zero value. timeScale 0
    /// then stops FixedUpdate, the clock and pending Invoke calls until Resume.
    /// </summary>
    public void Pause()
    {
        ButtonClick.GetComponent<AudioSource>().PlayOneShot(Button, 1.0f);
        if (MenuPanel[0].activeSelf)
        {
            MenuPanel[0].SetActive(false);
        }
        if (!MenuPanel[1].activeSelf)
        {
            MenuPanel[1].SetActive(true);
        }
        if (MenuPanel[2].activeSelf)
        {
            MenuPanel[2].SetActive(false);
        }
        if (MenuPanel[3].activeSelf)
        {
            MenuPanel[3].SetActive(false);
        }
        if (MenuPanel[4].activeSelf)
        {
            MenuPanel[4].SetActive(false);
        }
        if(PlayerPrefs.GetInt("removads", 0) == 0)
        {
            
            AdsManager.Instance.ShowHeyzappadd();
        }
        

        Time.timeScale = 0;
    }
    /// <summary>
    /// Restores time, then shows panel 0 and hides the others.
    /// </summary>
    public void Resume()
    {
        Time.timeScale = 1;
        ButtonClick.GetComponent<AudioSource>().PlayOneShot(Button, 1.0f);
        if (!MenuPanel[0].activeSelf)
        {
            MenuPanel[0].SetActive(true);
        }
        if (MenuPanel[1].activeSelf)
        {
            MenuPanel[1].SetActive(false);
        }
        if (MenuPanel[2].activeSelf)
        {
            MenuPanel[2].SetActive(false);
        }
        if (MenuPanel[3].activeSelf)
        {
            MenuPanel[3].SetActive(false);
        }
        if (MenuPanel[4].activeSelf)
        {
            MenuPanel[4].SetActive(false);
        }

    }
   /// <summary>
   /// Shows panel 2, requests an ad under the same removads rule and freezes time.
   /// </summary>
   public void GameFailed()
    {
        if (MenuPanel[0].activeSelf)
        {
            MenuPanel[0].SetActive(false);
        }
        if (MenuPanel[1].activeSelf)
        {
            MenuPanel[1].SetActive(false);
        }
        if (!MenuPanel[2].activeSelf)
        {
            MenuPanel[2].SetActive(true);
        }
        if (MenuPanel[3].activeSelf)
        {
            MenuPanel[3].SetActive(false);
        }
        if (MenuPanel[4].activeSelf)
        {
            MenuPanel[4].SetActive(false);
        }
        if (PlayerPrefs.GetInt("removads", 0) == 0)
        {

            AdsManager.Instance.ShowHeyzappadd();
        }
        Time.timeScale = 0;
    }
    /// <summary>
    /// Unlike GameFailed, this leaves timeScale at 1, so Update and FixedUpdate keep running behind
    /// the panel.
    /// </summary>
    public void LevelCompleted()
    {
        if (MenuPanel[0].activeSelf)
        {
            MenuPanel[0].SetActive(false);
        }
        if (MenuPanel[1].activeSelf)
        {
            MenuPanel[1].SetActive(false);
        }
        if (MenuPanel[2].activeSelf)
        {
            MenuPanel[2].SetActive(false);
        }
        if (!MenuPanel[3].activeSelf)
        {
            MenuPanel[3].SetActive(true);
        }
        if (MenuPanel[4].activeSelf)
        {
            MenuPanel[4].SetActive(false);
        }
        if (PlayerPrefs.GetInt("removads", 0) == 0)
        {

            AdsManager.Instance.ShowHeyzappadd();
        }
    }
    /// <summary>
    /// LoadScene completes in the next frame, so the ad request after it still runs from this
    /// object.
    /// </summary>
    public void MainMenu()
    {
        Time.timeScale = 1;
        ButtonClick.GetComponent<AudioSource>().PlayOneShot(Button, 1.0f);
        LoadingPanel();
        SceneManager.LoadScene(1);
        AdsManager.Instance.ShowHeyzappadd();
    }
    
	 /// <summary>
	 /// Reloads the current scene by build index, so Start sets up the run again.
	 /// </summary>
	 public void Restart()
    {
        Time.timeScale = 1;
        ButtonClick.GetComponent<AudioSource>().PlayOneShot(Button, 1.0f);
        SceneManager.LoadScene(Application.loadedLevel);
        
    }
    /// <summary>
    /// Returns to scene 1 with NextMission stored as 1.
    /// </summary>
    public void NextLevel()
    {
        Time.timeScale = 1;
        ButtonClick.GetComponent<AudioSource>().PlayOneShot(Button, 1.0f);
        LoadingPanel();
        PlayerPrefs.SetInt("NextMission",1);
        SceneManager.LoadScene(1);
    }
   

    public void QuitYes()
    {
        ButtonClick.GetComponent<AudioSource>().PlayOneShot(Button, 1.0f);
        Application.Quit();
    }
    /// <summary>
    /// Plays the click and changes no state.
    /// </summary>
    public void QuitNo()
    {
        ButtonClick.GetComponent<AudioSource>().PlayOneShot(Button, 1.0f);
    }
    
	#region UI_MANAGEMENT

    /// <summary>
    /// Each Down/Up pair sets its flag on press and clears it on release. FixedUpdate reads the
    /// flags every step, so a missed Up leaves that control held.
    /// </summary>
    public void SpeedDown()
    {
        SpeedCheck = true;
    }
    public void SpeedUp()
    {
        SpeedCheck = false;
    }
    public void DecelerateDown()
    {
        DecelerateCheck = true;
    }
    public void DecelerateUp()
    {
        DecelerateCheck = false;
    }
    public void BrakeDown()
    {
        BrakeCheck = true;
    }
    public void BrakeUp()
    {
        BrakeCheck = false;
    }
    public void TurnRightDown()
    {
        TurnRightCheck = true;
    }
    public void TurnRightUp()
    {
        TurnRightCheck = false;
    }
    public void TurnLeftDown()
    {
        TurnLeftCheck = true;
    }
    public void TurnLeftUp()
    {
        TurnLeftCheck = false;
    }
   

    #endregion
    #region UPGRADE_&_CUSTIMIZATION

    /// <summary>
    /// Toggles between 0 and 1 and leaves any other stored value unchanged. FixedUpdate reads
    /// TiltCont every step, so steering switches at once, but button visibility changes only when
    /// Start next runs.
    /// </summary>
    public void ControlTransfer()
    {
        ButtonClick.GetComponent<AudioSource>().PlayOneShot(Button, 1.0f);
        if (PlayerPrefs.GetInt("TiltCont") == 0)
        {
            PlayerPrefs.SetInt("TiltCont", 1);
        }
        else if (PlayerPrefs.GetInt("TiltCont") == 1)
        {
            PlayerPrefs.SetInt("TiltCont", 0);
        }
    }
   
    /// <summary>
    /// Hides panels 0 to 4 and shows panel 5. MainMenu and NextLevel call it just before loading
    /// scene 1.
    /// </summary>
    public void LoadingPanel()
    {
        
        if (MenuPanel[0].activeSelf)
        {
            MenuPanel[0].SetActive(false);
        }
        if (MenuPanel[1].activeSelf)
        {
            MenuPanel[1].SetActive(false);
        }
        if (MenuPanel[2].activeSelf)
        {
            MenuPanel[2].SetActive(false);
        }
        if (MenuPanel[3].activeSelf)
        {
            MenuPanel[3].SetActive(false);
        }
        if (MenuPanel[4].activeSelf)
        {
            MenuPanel[4].SetActive(false);
        }
        if (!MenuPanel[5].activeSelf)
        {
            MenuPanel[5].SetActive(true);
        }
    }
    #endregion
}
