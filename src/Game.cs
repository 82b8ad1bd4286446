/*
 * Runs the wave loop of a tie-down game. A timer counts down each wave's length from waveTimes,
 * and when it drops below zero a water washout removes every item not tied down. The bear then
 * comes and gives its verdict: lose if its chosen item was removed, win after the last wave,
 * otherwise the next wave starts. Game and BearScript share state through isWaiting, waveNo and
 * the bear's item name, and the bear's second Use press hands control back to this Update. Restart
 * puts everything back as it was at the start, and StartGame unpauses the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour {

    public Item[] items;
    private List<Item> unclearedItems = new List<Item>();

    /// <summary>
    /// Wave lengths in seconds, indexed by waveNo; the length of the array sets how many waves must
    /// be survived.
    /// </summary>
    public float[] waveTimes = new float[] { 60, 45, 30, 15, 10, 5 };

    private PlayerScript player;
    private BearScript bear;

    public int waveNo;
    private float waveTime;
    private int seconds;
    public Text timerTxt;
    private bool waveOver;

    public AudioSource song;

    private Vector3 playerPos;
    private Vector3 playerRot;

    public bool isWaiting;

    public Image warning;

    public ParticleSystem waterFX;
    private bool waveInProgress;
    private bool waveDone;

    public GameObject TitleScreen;
    public GameObject LosePage;

	// Use this for initialization
	void Start () {
        player = FindObjectOfType<PlayerScript>();
        bear = FindObjectOfType<BearScript>();

        // The player's starting pose is saved once here so each Restart can put the player back in
        // the same place.
        playerPos = player.transform.position;
        playerRot = player.transform.rotation.eulerAngles;
        Restart();

    }

    /// <summary>
    /// The waveInProgress guard keeps a washout from starting twice. With a particle duration of 4,
    /// untied items vanish at 4 s and the flag and warning reset at about 8.04 s, which lets Update
    /// move on to the bear.
    /// </summary>
    private void Washout()
    {
        if (!waveInProgress)
        {
            warning.enabled = true;
            waterFX.Play();
            waveInProgress = true;
            Invoke("HideNotTiedDown", waterFX.duration);
            Invoke("ResetWaveInProgress", waterFX.duration * 2.01f);
            waveOver = true;
        }
    }

    private void HideNotTiedDown()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if(items[i].isTied == false)
            {
                items[i].SetIsCleared(true);
                items[i].gameObject.SetActive(false);
            }
        }
    }

    private void ResetWaveInProgress()
    {
        waveInProgress = false;
        warning.enabled = false;
    }

    /// <summary>
    /// Picks uniformly among items not yet cleared; Random.Range with ints excludes the upper
    /// bound, so with 3 candidates ranNum is 0 to 2. It needs at least one uncleared item to index.
    /// </summary>
    private void BearWants()
    {
        int ranNum;
        List<Item> newList = new List<Item>();

        for(int i = 0; i < items.Length; i++)
        {
            if(items[i].GetIsCleared() == false)
            {
                newList.Add(items[i]);
            }
        }
        ranNum = Random.Range(0, newList.Count);
        Debug.Log(ranNum + " " + newList[ranNum].itemName);
        bear.SetThingName(newList[ranNum].itemName);
    }

    /// <summary>
    /// Unties every item, moves to the next wave length and picks a new item for the bear. Update
    /// calls this only when TestIfWin is false, so waveNo stays within waveTimes: from 4 it goes to
    /// 5 with a 5-second wave.
    /// </summary>
    public void NewWave()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetIsTied(false);
        }
        waveNo++;
        waveTime = waveTimes[waveNo];
        waveOver = false;
        BearWants();
        Debug.Log(waveTime);
    }

    public void Restart()
    {
        waveNo = 0;
        waveTime = waveTimes[waveNo];
        // waveOver stays true until StartGame clears it, so the timer stays still behind the title
        // screen.
        waveOver = true;

        unclearedItems.Clear();

        for (int i = 0; i < items.Length; i++)
        {
            unclearedItems.Add(items[i]);
            items[i].gameObject.SetActive(true);
            items[i].SetIsTied(false);
            items[i].SetIsCleared(false);
        }

        isWaiting = false;

        TitleScreen.SetActive(true);
        LosePage.SetActive(false);

        player.enabled = true;

        player.transform.position = playerPos;
        player.transform.rotation = Quaternion.Euler(playerRot);

        song.pitch = 1;

        waveInProgress = false;
        waveDone = false;

        warning.enabled = false;

        BearWants();
    }

    private void BearComes()
    {
        isWaiting = true;
        bear.Sequence();
    }

    /// <summary>
    /// Matches items by name against the bear's choice and returns true as soon as a matching item
    /// has been cleared by the washout.
    /// </summary>
    private bool TestGameOver()
    {
        bool ret = false;

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].itemName == bear.GetThingName())
            {
                if(items[i].isCleared == true)
                {
                    //test end of game
                    ret = true;
                    Debug.Log("GameOver");
                    break;
                }
            }
        }
        
        return ret;
    }

    private bool TestIfWin()
    {
        bool ret = false;
        if (waveNo >= (waveTimes.Length - 1))
        {
            Debug.Log("Win");
            ret = true;
            song.pitch = 1;
            
        }
        else
        {
            Debug.Log("Next Round");
        }
        return ret;
    }

    public void LoseScreen()
    {
        LosePage.SetActive(true);
    }

	// Update is called once per frame
	void Update () {
        // Runs in steps over many frames: the first frame below zero starts Washout; frames during
        // the washout do nothing; the first frame after it brings the bear once, guarded by
        // isWaiting.
        if (waveTime < 0)
        {
            player.enabled = false;
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;

            //Is Wave Over?
            waveOver = true;

            //Washout should only be played once. and isWaiting should only be done after
            if (!waveInProgress)
            {
                if (!waveDone)
                {
                    waveDone = true;
                    //washout
                    Washout();
                }
                else
                {
                    if (!isWaiting)
                    {
                        isWaiting = true;
                        Debug.Log("Bear Coming");
                        //Bear comes in, yells at you.
                        BearComes();

                        //Test if it was the win condition or the lose condition
                        //Check if the item tied or not.
                        if (TestGameOver())
                        {

                            bear.SetThingCleared(true);
                        }
                        else
                        {
                            if (TestIfWin())
                            {
                                song.pitch = 1;
                            }
                            else
                            {
                                //new wave.
                                waveDone = false;
                                // NewWave resets waveTime to a positive value, but the countdown
                                // resumes only after the bear's second press clears isWaiting.
                                NewWave();
                                Debug.Log("New Wave");
                            }
                        }
                    }
                }

            }
        }
        else
        {
            if (!waveOver)
            {
                if (!isWaiting)
                {
                    waveTime -= Time.deltaTime;
                    // The cast truncates toward zero, so 4.7 shows as 4 and the last fraction of a
                    // second shows as 0.
                    seconds = (int)waveTime;
                    timerTxt.text = seconds.ToString();
                }
            }
        }
        
    }

    public void speedUpMusic()
    {
        // Each survived round adds 0.25 to the pitch, so after two rounds it is 1.5; Restart sets
        // it back to 1.
        song.pitch = song.pitch + 0.25f;
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void StartGame()
    {
        TitleScreen.SetActive(false);
        player.enabled = true;
        waveOver = false;
    }
}
