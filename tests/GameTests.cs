/*
 * Drives the example scene straight through World.Step and Scene.Play, with no console host, and
 * judges the game by what Scene exposes: timer text, item flags, the bear's words, pages and music
 * pitch. StartGame, Tie and PlayUntilBear bring the scene to known states, and most tests pass
 * short wave times so a round lasts seconds. Frame counts matter, since each step is 1/60 s and
 * Tie spends three frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the example's scene frame by frame. The world is shared, so these run one at a time.
/// </summary>
public class GameTests
{
    private static Scene StartGame(params float[] waveTimes)
    {
        Scene scene = Scene.Load();
        // With no times given, the Game keeps the wave times it already has.
        if (waveTimes.Length > 0)
        {
            scene.game.waveTimes = waveTimes;
        }
        // This frame runs the scripts' Start methods before the start button's action.
        World.Step(1f / 60f);
        scene.game.StartGame();
        return scene;
    }

    private static Item Asked(Scene scene)
    {
        // Single fails the test when no item, or more than one, carries the bear's name.
        return scene.items.Single(i => i.itemName == scene.bear.GetThingName());
    }

    private static void Tie(Scene scene, Item item)
    {
        // On the item's centre the distance is 0 < 1, so the next frame sends OnTriggerEnter; back
        // at the origin, 4 away, OnTriggerExit follows, so the next Tie starts with no contact.
        scene.player.position = item.transform.position;
        World.Step(1f / 60f);
        scene.Use();
        scene.player.position = Vector3.zero;
        World.Step(1f / 60f);
    }

    private static void PlayUntilBear(Scene scene)
    {
        // The cap of 5000 frames, about 83 s, turns a bear that never comes into a failed assert.
        for (int i = 0; i < 5000 && !scene.bear.bearCanvas.enabled; i++)
        {
            World.Step(1f / 60f);
        }
        Assert.True(scene.bear.bearCanvas.enabled);
    }

    private static float Distance(Vector3 a, Vector3 b)
    {
        return new System.Numerics.Vector3(a.x - b.x, a.y - b.y, a.z - b.z).Length();
    }

    [Fact]
    public void StartFromTheTitleCountsTheTimerDown()
    {
        Scene scene = Scene.Load();
        scene.Play(1f);
        Assert.True(scene.game.TitleScreen.activeSelf);
        Assert.Equal("", scene.game.timerTxt.text);
        scene.game.StartGame();
        scene.Play(1.5f);
        Assert.False(scene.game.TitleScreen.activeSelf);
        Assert.Equal("58", scene.game.timerTxt.text);
    }

    [Fact]
    public void PlayerTurnsTowardTheInputMovesAndStopsWithTheCameraKeepingItsOffset()
    {
        Scene scene = StartGame();
        Vector3 offset = scene.cam.position - scene.player.position;
        Input.SetAxis("Horizontal", 1f);
        World.Step(1f / 60f);
        // One frame turns the player only part of the way toward +x; the following second finishes
        // the turn.
        Assert.InRange(scene.player.forward.x, 0.1f, 0.2f);
        scene.Play(1f);
        Assert.True(Distance(scene.player.forward, new Vector3(1f, 0f, 0f)) < 0.001f);
        Assert.InRange(scene.player.position.x, 6f, 7.5f);
        Input.SetAxis("Horizontal", 0f);
        World.Step(1f / 60f);
        Vector3 stopped = scene.player.position;
        scene.Play(0.5f);
        Assert.Equal(stopped.x, scene.player.position.x);
        Assert.True(Distance(scene.cam.position - scene.player.position, offset) < 0.001f);
    }

    [Fact]
    public void LabelFacesAwayFromTheCamera()
    {
        Scene scene = StartGame();
        Transform label = scene.labels[1];
        Vector3 away = label.position - scene.cam.position;
        // Scaled to the distance, the label's forward must equal the vector from camera to label,
        // so it points away from the camera.
        Assert.True(Distance(label.forward * Distance(away, Vector3.zero), away) < 0.001f);
    }

    [Fact]
    public void UseTiesOnlyTheItemThePlayerStandsAt()
    {
        Scene scene = StartGame();
        // At the origin every item is 4 away, so this Use ties nothing.
        scene.Use();
        Assert.DoesNotContain(scene.items, i => i.isTied);
        Tie(scene, scene.items[2]);
        Assert.Equal(new[] { scene.items[2] }, scene.items.Where(i => i.isTied));
        // Tie has moved the player back to the origin, so this Use neither unties items[2] nor
        // ties anything else.
        scene.Use();
        Assert.Equal(new[] { scene.items[2] }, scene.items.Where(i => i.isTied));
    }

    [Fact]
    public void TimeUpWashesAwayAndClearsUntiedItemsAndKeepsTiedOnes()
    {
        Scene scene = StartGame(1f, 1f, 1f);
        Tie(scene, scene.items[0]);
        scene.Play(1f);
        Assert.True(scene.game.warning.enabled);
        scene.Play(3.1f);
        Assert.True(scene.items[0].gameObject.activeSelf);
        Assert.False(scene.items[0].isCleared);
        Assert.All(scene.items.Skip(1), i => Assert.True(!i.gameObject.activeSelf && i.isCleared));
        scene.Play(3f);
        Assert.False(scene.game.warning.enabled);
    }

    [Fact]
    public void BearFreezesThePlayerAndAsksAboutAnItemStillThere()
    {
        Scene scene = StartGame(1f, 1f, 1f);
        Item kept = Asked(scene);
        Tie(scene, kept);
        PlayUntilBear(scene);
        scene.Use();
        scene.Use();
        // The held Vertical axis would walk the player along z unless the bear freezes it, which
        // the last check compares.
        Input.SetAxis("Vertical", 1f);
        PlayUntilBear(scene);
        // Only the tied item outlived the first wave, so the second question names it again.
        Assert.Same(kept, Asked(scene));
        Assert.Equal("Oi! Did you remember to tie down the " + kept.itemName + "!?", scene.bear.bearText.text);
        Vector3 frozen = scene.player.position;
        scene.Play(0.5f);
        Assert.Equal(frozen.z, scene.player.position.z);
    }

    [Fact]
    public void AskedItemWashedAwayFiresThePlayer()
    {
        Scene scene = StartGame(1f, 1f, 1f);
        PlayUntilBear(scene);
        scene.Use();
        Assert.Equal("YOU DIDN'T TIE IT DOWN! YOU'RE FIRED!!!", scene.bear.bearText.text);
        World.Step(1f / 60f);
        Assert.True(scene.game.LosePage.activeSelf);
        Assert.False(scene.bear.bearCanvas.enabled);
    }

    [Fact]
    public void SurvivedRoundStartsTheNextWaveWithItemsUntiedAndFasterMusic()
    {
        // The second wave time of 3 is the one the next round counts down from, so half a second
        // in the timer reads "2".
        Scene scene = StartGame(1f, 3f, 1f);
        foreach (Item item in scene.items)
        {
            Tie(scene, item);
        }
        PlayUntilBear(scene);
        scene.Use();
        Assert.Equal("Ok fine. But you better not mess up tomorrow!", scene.bear.bearText.text);
        scene.Use();
        Assert.False(scene.bear.bearCanvas.enabled);
        Assert.Equal(1.25f, scene.game.song.pitch);
        Assert.DoesNotContain(scene.items, i => i.isTied);
        scene.Play(0.5f);
        Assert.Equal("2", scene.game.timerTxt.text);
    }

    [Fact]
    public void AllSixWavesArePlayedAndOnlyTheLastEndsInTheWin()
    {
        Scene scene = StartGame();
        for (int wave = 0; wave < 6; wave++)
        {
            float started = Time.time;
            foreach (Item item in scene.items)
            {
                Tie(scene, item);
            }
            PlayUntilBear(scene);
            // The bear comes 6 s after the wave time; the extra 0.2 s covers four Tie calls of 3
            // frames each, 12 frames in all.
            Assert.InRange(Time.time - started, scene.game.waveTimes[wave] + 6f, scene.game.waveTimes[wave] + 6.2f);
            scene.Use();
            Assert.Equal(wave < 5 ? "Ok fine. But you better not mess up tomorrow!" : "... That was fine... I guess.", scene.bear.bearText.text);
            Assert.False(scene.game.LosePage.activeSelf);
            scene.Use();
        }
        Assert.True(scene.game.LosePage.activeSelf);
    }

    [Fact]
    public void RestartAfterALostGameStartsLikeAFirstGame()
    {
        Scene scene = StartGame(1f, 1f, 1f);
        Item asked = Asked(scene);
        foreach (Item item in scene.items.Where(i => i != asked))
        {
            Tie(scene, item);
        }
        // (2, 0, 2) is about 2.83 from each item, so it touches none, and it is off the origin so
        // that Restart's reset shows.
        scene.player.position = new Vector3(2f, 0f, 2f);
        PlayUntilBear(scene);
        scene.Use();
        World.Step(1f / 60f);
        Assert.True(scene.game.LosePage.activeSelf);
        scene.game.Restart();
        World.Step(1f / 60f);
        Assert.True(scene.game.TitleScreen.activeSelf);
        Assert.All(scene.items, i => Assert.True(i.gameObject.activeSelf && !i.isTied && !i.isCleared));
        Assert.Contains(scene.items, i => i.itemName == scene.bear.GetThingName());
        Assert.Equal(0f, Distance(scene.player.position, Vector3.zero));
        Assert.Equal(1f, scene.game.song.pitch);
        scene.game.StartGame();
        PlayUntilBear(scene);
        scene.Use();
        Assert.Equal("YOU DIDN'T TIE IT DOWN! YOU'RE FIRED!!!", scene.bear.bearText.text);
    }

    [Fact]
    public void BearMakesItsNoiseOnceWhenItAsks()
    {
        Scene scene = StartGame(1f, 1f, 1f);
        // AudioSource.Play writes its "sound: " lines to Console.Out, so the output is captured to
        // count them.
        TextWriter console = Console.Out;
        StringWriter screen = new StringWriter();
        Console.SetOut(screen);
        try
        {
            // 6.9 s gives 414 frames, still short of the bear's 1 + 6 = 7 s, so no sound has
            // played.
            scene.Play(6.9f);
            Assert.False(scene.bear.bearCanvas.enabled);
            Assert.Equal("", screen.ToString());
            PlayUntilBear(scene);
            scene.Play(1f);
        }
        finally
        {
            // Restored even when an assert throws, so later tests print to the real console.
            Console.SetOut(console);
        }
        Assert.Equal("sound: Bear" + Environment.NewLine, screen.ToString());
    }
}
