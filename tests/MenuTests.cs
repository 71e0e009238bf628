/*
 * Drives the main menu with Do commands for buttons, toggles and pointer hover. It checks which
 * canvases exist, the loaded scene, the window mode, the quit flag and the label colour.
 */
using TMPro;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test begins with a freshly started Menu
    /// scene.
    /// </summary>
    public MenuTests() => Host.Start("Menu");

    [Fact]
    public void New_game_loads_the_first_cutscene() => Assert.Equal("scene: Cutscene 1", Do("button New Game"));

    [Fact]
    public void Each_panel_replaces_the_primary_canvas_until_back()
    {
        foreach (var (button, canvas) in new[] { ("Credits", "CreditsCanvas"), ("Controls", "ControlsCanvas"), ("Settings", "SettingsCanvas") })
        {
            Do("button " + button);
            Assert.NotNull(GameObject.Find(canvas));
            Assert.Null(GameObject.Find("Canvas"));
            // While a panel is open, New Game cannot be pressed, and Do reports that no such
            // button is shown.
            Assert.StartsWith("no Button shown", Do("button New Game"));
            Do("button Back");
            Assert.NotNull(GameObject.Find("Canvas"));
            Assert.Null(GameObject.Find(canvas));
        }
    }

    [Fact]
    public void Quit_ends_the_run()
    {
        Do("button Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Fullscreen_toggle_sets_the_window_mode()
    {
        Do("button Settings");
        Do("toggle Fullscreen off");
        Assert.False(Screen.fullScreen);
        Do("toggle Fullscreen on");
        Assert.True(Screen.fullScreen);
    }

    [Fact]
    public void Label_takes_the_hover_colour_while_the_pointer_is_over_it()
    {
        var label = Get<Transform>("Quit").GetComponentInChildren<TMP_Text>();
        Do("hover Quit");
        Assert.Equal(Color.yellow, label.color);
        Do("leave Quit");
        Assert.Equal(Color.white, label.color);
    }
}
