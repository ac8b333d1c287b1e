/*
 * Each test gets a freshly started game from Park and drives it with play/'s command lines, then
 * checks printed output or live objects: camera zoom and pan, the time scale and its effect on
 * walking and waves, one audio player surviving a scene load, the options panel slide, the
 * billboard, quitting through Program.Main on redirected console input, typed-character validation
 * and the dropdown sample.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Camera, time, sound, menus and the samples, driven through play/'s commands.</summary>
public class MenuTests : Park
{
    /// <summary>
    /// GameObject.Find gives null for an unknown name, so a misnamed text throws instead of failing
    /// an assert.
    /// </summary>
    static string TextOf(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

    [Fact]
    public void WheelZoomsWithin5And55AndMiddleDragPans()
    {
        var camera = Camera.main;
        Run("scroll 1");
        Assert.Equal(29, camera.orthographicSize, 3);
        Run("scroll 30");
        // Exact equality: scrolling far past either end must land exactly on the bound.
        Assert.Equal(5, camera.orthographicSize);
        Run("scroll -60");
        Assert.Equal(55, camera.orthographicSize);

        Run("pan 192 -108");
        // Compared as strings so float noise below two decimals is ignored.
        Assert.Equal(new Vector3(0.3f, 50, -0.3f).ToString(), camera.transform.position.ToString());
    }

    [Fact]
    public void WheelSetsTheTimeScaleBetweenAboutATenthAndOneAndSlowsThePark()
    {
        Run("scroll -1");
        Assert.Equal(0.9f, Time.timeScale, 3);
        Assert.Equal("Time Scale : 0.9", TextOf("Time Scale"));
        Run("scroll -20");
        Assert.Equal(0.1f, Time.timeScale, 3);
        Assert.Equal("Time Scale : 0.1", TextOf("Time Scale"));
        Run("scroll 30");
        Assert.Equal(1f, Time.timeScale, 3);

        Run("seed 1", "scroll -5", "press Start", "wait 0.1");
        var visitor = Visitors[0];
        var from = visitor.transform.position;
        Run("wait 1");
        // Scroll -5 leaves a scale of 0.5 (five 0.1 steps below 1), so a visitor walking 3.5 units
        // a second covers 1.75 in the waited second.
        Assert.Equal(3.5f * 0.5f, Vector3.Distance(from, visitor.transform.position), 2);
        Run("wait 10");
        // Ten seconds at half speed are five of park time, short of the 9.7-second interval, so no
        // second wave has cut it further.
        Assert.Equal(9.7f, UnityEngine.Object.FindObjectOfType<VisitorSpawner>().timer, 3);
    }

    [Fact]
    public void ButtonsSoundAndSlidersSetVolumesOfOneAudioPlayerThatOutlivesSceneLoads()
    {
        Assert.Contains("sound click pitch 1 volume 1", Run("press Start"));
        Assert.Matches("^sound hover pitch [34] volume 1$", Run("hover Start").Trim());

        Run("slider Music 0.5", "slider Effects 0.25");
        Assert.Contains("music 0.5 effects 0.25", Run("show"));
        var player = AudioController.singleton;
        SceneManager.LoadScene("GameOverScene");
        // The wait lets the pending load take effect at the end of a frame before Restart is
        // pressed on the game-over screen.
        Run("wait 0.02", "press Restart");
        Assert.Equal("Level Design", SceneManager.GetActiveScene().name);
        Assert.Same(player, Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioController>()));
        Assert.Contains("sound click pitch 1 volume 0.25", Run("press Start"));
    }

    [Fact]
    public void OptionsMovesTheSidePanelDownThenUp()
    {
        var panel = GameObject.Find("Side Options").transform;
        Run("press Options", "wait 1");
        Assert.InRange(panel.position.y, 1150, 1250);
        Run("wait 1");
        Assert.Equal(900, panel.position.y);
        Run("press Options", "wait 0.5");
        // The way up passes the midpoint after half a second, twice as fast as the way down.
        Assert.InRange(panel.position.y, 1150, 1250);
        Run("wait 0.6");
        Assert.Equal(1500, panel.position.y);
    }

    [Fact]
    public void BillboardFacesTheCamerasWay()
    {
        var billboard = UnityEngine.Object.FindObjectOfType<Billboard>().transform;
        Assert.Equal(Camera.main.transform.forward.ToString(), billboard.forward.ToString());
        Assert.Equal("(0, -1, 0)", billboard.forward.ToString());
    }

    [Fact]
    public void QuitRestoresTheTimeScaleAndEndsPlay()
    {
        var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetIn(new StringReader("scroll -1\npress Quit\nshow\n"));
        Program.Main();
        Assert.True(Engine.QuitCalled);
        Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
        Assert.DoesNotContain("scene", printed.ToString());
    }

    [Fact]
    public void TypedCharactersAreValidatedAsDigitsOrAsAPhoneNumber()
    {
        Assert.Equal("text \"42\" caret 2", Run("type digit 4a2").Trim());
        Assert.EndsWith("text \"(123) 456-7890\" caret 14", Run("type phone 1234567890").Trim());
        // The letter is dropped, so only two digits get formatted.
        Assert.EndsWith("text \"(12\" caret 3", Run("type phone 1a2").Trim());
    }

    [Fact]
    public void DropdownSampleShowsTheSelectedValuesOrAnError()
    {
        Run("dropdown 1 2", "press Submit");
        Assert.Equal("Selected values:\n1 - 2", TextOf("Dropdown Text"));
        Run("dropdown 1 -1", "press Submit");
        Assert.Equal("Error: Please make a selection", TextOf("Dropdown Text"));
    }
}
