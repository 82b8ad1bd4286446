// The host's part, standing in for the engine's scene: builds the game's objects in code, plays
// frames and tells what the screen shows.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the pieces that the host prints and the tests reach into; Load sets every field once.
/// </summary>
public class Scene
{
    public Transform player;
    public Transform cam;
    public Item[] items;
    public Transform[] labels;
    public BearScript bear;
    public Game game;

    /// <summary>
    /// Starts from an empty world. The bear is made before the game, so it starts first.
    /// </summary>
    public static Scene Load()
    {
        // Each test calls Load again, so the old objects, pending Invoke calls, contacts, held
        // input and time have to go first.
        World.Clear();
        Scene scene = new Scene();
        GameObject player = new GameObject("Player");
        player.AddComponent<Rigidbody>();
        // World.Step moves the player by the Rigidbody's velocity; the collider, radius 0.5 like
        // every collider Load makes, gives it trigger messages with the items.
        player.AddComponent<Collider>();
        player.AddComponent<PlayerScript>();
        player.AddComponent<TieScript>();
        scene.player = player.transform;

        scene.cam = new GameObject("Camera").transform;
        scene.cam.position = new Vector3(0f, 8f, -6f);
        scene.cam.gameObject.AddComponent<CameraScript>().target = scene.player;

        string[] names = { "Crate", "Barrel", "Net", "Anchor" };
        // Each item sits 4 units from the origin, and contact needs centres closer than 0.5 + 0.5
        // = 1, so a player at the origin touches none of them.
        Vector3[] places = { new Vector3(0f, 0f, 4f), new Vector3(4f, 0f, 0f), new Vector3(-4f, 0f, 0f), new Vector3(0f, 0f, -4f) };
        scene.items = new Item[names.Length];
        scene.labels = new Transform[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject item = new GameObject(names[i]);
            item.transform.position = places[i];
            item.AddComponent<Collider>();
            scene.items[i] = item.AddComponent<Item>();
            scene.items[i].itemName = names[i];

            scene.labels[i] = new GameObject(names[i] + " label").transform;
            scene.labels[i].position = places[i] + new Vector3(0f, 1.5f, 0f);
            scene.labels[i].gameObject.AddComponent<RotateTextToCamera>().cam = scene.cam;
        }

        GameObject bear = new GameObject("Bear");
        scene.bear = bear.AddComponent<BearScript>();
        // The bear gets no collider, so neither the water's messages nor trigger contacts reach
        // it.
        scene.bear.bearCanvas = bear.AddComponent<Canvas>();
        scene.bear.bearText = bear.AddComponent<Text>();
        scene.bear.bearSource = bear.AddComponent<AudioSource>();

        scene.game = new GameObject("Game").AddComponent<Game>();
        // These fields are filled before the first World.Step, which is where Start runs, so
        // Game's Start already sees them.
        scene.game.items = scene.items;
        scene.game.timerTxt = new GameObject("Timer").AddComponent<Text>();
        scene.game.song = new GameObject("Song").AddComponent<AudioSource>();
        scene.game.warning = new GameObject("Warning").AddComponent<Image>();
        scene.game.waterFX = new GameObject("Water").AddComponent<ParticleSystem>();
        scene.game.waterFX.duration = 3f;
        scene.game.TitleScreen = new GameObject("title screen");
        scene.game.LosePage = new GameObject("lose page");
        return scene;
    }

    /// <summary>
    /// Plays the given time at 60 frames a second.
    /// </summary>
    public void Play(float seconds)
    {
        // Rounds to the nearest whole frame: 1.5 s gives 90.5, so 90 frames, while 0.005 s gives
        // 0.8, so none.
        for (int i = 0; i < (int)(seconds * 60f + 0.5f); i++)
        {
            World.Step(1f / 60f);
        }
    }

    /// <summary>
    /// Presses Use for one frame.
    /// </summary>
    public void Use()
    {
        // World.Step clears pressed buttons at its end, so only this one frame's Update calls see
        // Use.
        Input.PressButton("Use");
        World.Step(1f / 60f);
    }

    /// <summary>
    /// Page lines appear only while a page is active and the bear's line only while its canvas is
    /// enabled; then come the player and one line per item in Load's order.
    /// </summary>
    public string Screen()
    {
        List<string> lines = new List<string>();
        if (game.TitleScreen.activeSelf)
        {
            lines.Add("[title screen] start | exit");
        }
        if (game.LosePage.activeSelf)
        {
            lines.Add("[lose page] restart");
        }
        lines.Add("timer: " + game.timerTxt.text + "  music pitch: " + game.song.pitch + (game.warning.enabled ? "  WARNING: WAVE!" : ""));
        if (bear.bearCanvas.enabled)
        {
            lines.Add("bear: " + bear.bearText.text);
        }
        lines.Add("player at " + player.position + " facing " + player.forward + ", camera at " + cam.position);
        for (int i = 0; i < items.Length; i++)
        {
            // An inactive item reads as washed away even if its isTied flag is still set.
            string state = !items[i].gameObject.activeSelf ? "washed away" : items[i].isTied ? "tied" : "loose";
            lines.Add(items[i].itemName + " at " + items[i].transform.position + ": " + state + ", label facing " + labels[i].forward);
        }
        return string.Join("\n", lines);
    }
}
