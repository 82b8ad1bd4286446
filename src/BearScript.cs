/*
 * Runs the boss bear's end-of-wave speech and its two-press dismissal. Game calls Sequence and
 * then SetThingCleared, and the yell names the item that Game chose earlier through SetThingName.
 * The first Use press shows one of three verdicts: lose if the item was cleared, round win, or
 * game win on the last wave. The second press hides the canvas, clears Game's isWaiting flag,
 * gives the player back control and speeds up the music. A verdict that sets gameOver instead
 * sends the next Update to Game's lose page and resets this script.
 */
using UnityEngine;
using UnityEngine.UI;

public class BearScript : MonoBehaviour {

    public AudioSource bearSource;

    public Canvas bearCanvas;
    public Text bearText;
    private Game game;
    private PlayerScript player;

    private bool waveOver;
    private bool sequenceStarted;
    private string thingName;
    private bool thingCleared;

    /// <summary>
    /// textWaiting lasts from ThingYell until the first Use press, and textWaiting2 from that press
    /// until the second, so the bear needs two presses to dismiss.
    /// </summary>
    private bool textWaiting;
    private bool textWaiting2;

    private bool gameOver;
    private int waveNo;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Start calls Init, and so does Update after a game over, so each new game begins with the
    /// canvas hidden and no press pending.
    /// </summary>
    public void Init()
    {
        waveOver = false;
        sequenceStarted = false;
        thingCleared = false;
        thingName = string.Empty;

        textWaiting = false;
        textWaiting2 = false;

        game = FindObjectOfType<Game>();
        player = FindObjectOfType<PlayerScript>();

        bearCanvas.enabled = false;

        gameOver = false;
    }

    public void PlayBearNoise()
    {
        bearSource.Play();
    }

    public void SetWaveOver(bool newBool)
    {
        waveOver = newBool;
    }

    public void SetThingName(string newName)
    {
        thingName = newName;
    }

    public void SetThingCleared(bool newBool)
    {
        thingCleared = newBool;
    }

    public string GetThingName()
    {
        return thingName;
    }

    private void ThingYell()
    {
        bearCanvas.enabled = true;
        bearText.text = "Oi! Did you remember to tie down the " + thingName + "!?";
        PlayBearNoise();

        textWaiting = true;
    }

    private void LoseYell()
    {
        bearText.text = "YOU DIDN'T TIE IT DOWN! YOU'RE FIRED!!!";

        gameOver = true;
    }

    private void RoundWinYell()
    {
        bearText.text = "Ok fine. But you better not mess up tomorrow!";
    }

    private void GameWinYell()
    {
        bearText.text = "... That was fine... I guess.";

        gameOver = true;
    }

    /// <summary>
    /// sequenceStarted is set and cleared within this one call, so GetSequenceStarted reads false
    /// between calls.
    /// </summary>
    public void Sequence()
    {
        sequenceStarted = true;
        // Read before Game.NewWave raises its waveNo, so the verdict is on the wave just survived.
        waveNo = game.waveNo;
        // The player's velocity is zeroed and PlayerScript disabled so the player stays put while
        // the bear talks; the second Use press re-enables it.
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        player.enabled = false;
        // ThingYell reads thingName now, and Game calls Sequence before NewWave picks the next
        // item, so the yell names the item from the wave just played.
        ThingYell();
        waveOver = false;
        sequenceStarted = false;
    }

    public bool GetSequenceStarted()
    {
        return sequenceStarted;
    }

    // Update is called once per frame
    void Update()
    {
        if (!gameOver)
        {
            if (textWaiting)
            {
                if (Input.GetButtonDown("Use"))
                {
                    Debug.Log("Button Pressed");
                    Debug.Log("Thing Cleared: " + thingCleared);
                    // Game sets thingCleared after Sequence returns, before any press can arrive,
                    // so it tells whether the named item was washed away.
                    if (thingCleared)
                    {
                        LoseYell();
                    }
                    else
                    {
                        // Compares the wave just survived against the last index of waveTimes.
                        // With six entries, only surviving waveNo 5 reaches GameWinYell.
                        if(waveNo < (game.waveTimes.Length - 1))
                        {
                            RoundWinYell();
                        }
                        else
                        {
                            GameWinYell();
                        }
                    }
                    textWaiting = false;
                    textWaiting2 = true;
                    Debug.Log("Text Waiting: " + textWaiting);
                    Debug.Log("Text Waiting2: " + textWaiting2);
                }
            }
            else
            {
                if (textWaiting2)
                {
                    if (Input.GetButtonDown("Use"))
                    {
                        textWaiting2 = false;
                        bearCanvas.enabled = false;
                        // With isWaiting false, Game's Update counts down the new wave's timer
                        // again.
                        game.isWaiting = false;
                        player.enabled = true;

                        game.speedUpMusic();
                    }
                }
            }
        }
        else
        {
            // This branch runs on the frame after LoseYell or GameWinYell; Init clears gameOver,
            // so LoseScreen is called once per ending.
            game.LoseScreen();
            Init();
        }
    }
}
