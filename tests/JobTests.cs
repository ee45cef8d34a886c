/*
 * Drives the loaded scene with taps, drags, typing and waits, as a user would, and checks each job
 * by what is shown, heard and kept. Each test starts from a freshly loaded scene with empty
 * PlayerPrefs, and Restart reloads it to show that saved state survives. Heard returns only the
 * clip names printed since its last call, so a bare Heard() call discards earlier sounds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of JOBS.md, driven through the scene as a user drives it.</summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// Note names of the first tune in order; J2 compares what it hears against a prefix of this,
    /// and J7 finds the same 15 notes when editing the tune.
    /// </summary>
    static readonly string[] ode = "E4 E4 F4 G4 G4 F4 E4 D4 C4 C4 D4 E4 E4 D4 D4".Split(' ');

    [Fact]
    public void J1_StartShowsHomeWithTheSavedLookAndTheFirstTuneLoadedSilent()
    {
        // With empty PlayerPrefs the home panel starts current, showing the classic box on the sky
        // background.
        Assert.Equal("HomePanel", Singleton<PanelManager>.Instance.currentPanel.name);
        Assert.True(Shown("HomePanel") && Shown("ClassicBox") && Shown("SkyBackground"));
        Assert.False(Shown("ComposerPanel") || Shown("WoodBackground"));
        Assert.Equal("Ode to Joy", Player.data.title);
        // A second of silence shows the first tune is loaded but not started.
        Host.Wait(1);
        Assert.Empty(Heard());
        // Reloading after writing both keys shows the look is read at start: box setting 2 gives
        // the golden box and background setting 1 the wood one.
        PlayerPrefs.SetInt("MusicBoxSetting", 2);
        PlayerPrefs.SetInt("BGSetting", 1);
        Restart();
        Assert.True(Shown("GoldenBox") && Shown("WoodBackground"));
        Assert.False(Shown("ClassicBox") || Shown("SkyBackground"));
    }

    [Fact]
    public void J2_SwitchPlaysPausesResumesAndGoesOnToTheNextTune()
    {
        SwitchOn();
        Host.Wait(0.5f);
        Assert.Equal("Ode to Joy", TextOf("MusicTitle"));
        string[] first = Heard();
        SwitchOff();
        string[] beforePause = first.Concat(Heard()).ToArray();
        Host.Wait(1);
        Assert.Empty(Heard());
        SwitchOn();
        Host.Wait(0.5f);
        string[] played = beforePause.Concat(Heard()).ToArray();
        // Two or more notes before the pause and more after it put the pause inside the tune, and
        // matching the ode prefix shows resuming neither repeats nor skips a note.
        Assert.True(played.Length > beforePause.Length && beforePause.Length >= 2);
        Assert.Equal(ode.Take(played.Length), played);
        // The first tune ends and playback moves on to the next tune by itself.
        Host.Wait(5);
        Assert.Equal("Twinkle Twinkle Little Star", TextOf("MusicTitle"));
        Assert.Equal(Music.MusicStatus.PLAYING, Player.currentStatus);
    }

    [Fact]
    public void J3_HomeButtonsOpenScreensOverHomeAndBackReturns()
    {
        foreach (string screen in new[] { "Composer", "Playlist", "Library", "MusicBox" })
        {
            Host.Tap(screen + "Button");
            Assert.Equal(screen + "Panel", Singleton<PanelManager>.Instance.currentPanel.name);
            Assert.True(Shown(screen + "Panel") && Shown("HomePanel"));
            // The switch prop stays disabled while a screen is open and is enabled again once Back
            // returns home.
            Assert.False(Get<PropsGestureMapper>("Switch").enabled);
            Host.Tap("BackButton");
            Assert.False(Shown(screen + "Panel"));
            Assert.Equal("HomePanel", Singleton<PanelManager>.Instance.currentPanel.name);
            Assert.True(Get<PropsGestureMapper>("Switch").enabled);
        }
        // Discards earlier output so only what the shop tap prints is checked.
        Printed();
        Host.Tap("ShopButton");
        Assert.Contains("GoToShop", Printed());
        Assert.Equal("HomePanel", Singleton<PanelManager>.Instance.currentPanel.name);
    }

    [Fact]
    public void J4_ComposerTapsToggleNotesAndTheTempoSliderNamesTheTempo()
    {
        Host.Tap("ComposerButton");
        Assert.Equal("CREATE MUSIC", TextOf("Title"));
        Assert.Equal(("Untitled", "Me"), (Composer.musicTitle.text, Composer.composerName.text));
        Heard();
        Color before = Get<Image>("NoteD4").color;
        // Column 3, row 2 sounds D4, adds a note and recolours the D4 key; tapping it again
        // removes the note, which is counted after a wait.
        TapCell(3, 2);
        Host.Wait(0.1f);
        Assert.Equal(new[] { "D4" }, Heard());
        Assert.Equal(1, Count("Note"));
        Assert.NotEqual(before, Get<Image>("NoteD4").color);
        TapCell(3, 2);
        Host.Wait(0.3f);
        Assert.Equal(0, Count("Note"));
        Host.Tap("NoteE4");
        // The removing tap sounded D4 again; tapping the E4 key sounds E4 and toggles a note as a
        // cell tap does.
        Assert.Equal(new[] { "D4", "E4" }, Heard());
        Assert.Equal(1, Count("Note"));
        Host.Tap("NoteE4");
        Host.Wait(0.3f);
        Assert.Equal(0, Count("Note"));
        Host.Tap("SettingButton");
        // 650 falls in the Very Fast range and 130 in the Very Slow one.
        Host.Slide("TempoSlider", 650);
        Assert.Equal("Very Fast", TextOf("TempoText"));
        Host.Slide("TempoSlider", 130);
        Assert.Equal("Very Slow", TextOf("TempoText"));
        // An unsaved note is gone when the composer is reopened.
        TapCell(1, 1);
        Host.Tap("BackButton");
        Host.Tap("ComposerButton");
        Host.Wait(0.3f);
        Assert.Equal(0, Count("Note"));
    }

    [Fact]
    public void J5_PreviewPlaysFromThePlayheadOrFromTheStart()
    {
        Host.Tap("ComposerButton");
        TapCell(0, 0);
        TapCell(2, 4);
        TapCell(4, 7);
        // Notes at columns 0, 2 and 4 sound C4, E4 and G4; dragging 38, two 19-unit columns, puts
        // the playhead past the C4.
        Host.Drag("NoteContent", -38, 0);
        Assert.Equal(3, Count("Note"));
        Heard();
        Host.Tap("PlayButton");
        Assert.True(Shown("Mask") && Get<PanelToggleButton>("PlayButton").status);
        Assert.Equal(-57, Composer.noteContent.localPosition.x);
        Host.Wait(1);
        // The preview starts at the playhead, so C4 is skipped, and when it ends the mask hides
        // and the button turns off.
        Assert.Equal(new[] { "E4", "G4" }, Heard());
        Assert.False(Shown("Mask") || Get<PanelToggleButton>("PlayButton").status);
        // The next tap plays from the start, C4 first, and a further tap stops playback.
        Host.Tap("PlayButton");
        Host.Wait(0.05f);
        Assert.Equal(new[] { "C4" }, Heard());
        Host.Tap("PlayButton");
        Host.Wait(1);
        Assert.Empty(Heard());
        Assert.Equal(Music.MusicStatus.STOPPED, Player.currentStatus);
    }

    [Fact]
    public void J6_SaveReloadClearBackAndSaveAndPlay()
    {
        Host.Tap("ComposerButton");
        TapCell(0, 0);
        TapCell(1, 2);
        Host.Tap("SaveMenuButton");
        Host.Type("TitleField", "Morning");
        Host.Tap("SaveButton");
        // The third note is unsaved, so Reload restores only the two saved ones.
        TapCell(2, 4);
        Host.Tap("ReloadMenuButton");
        Host.Tap("ReloadButton");
        Host.Wait(0.3f);
        Assert.Equal(2, Count("Note"));
        Host.Tap("ReloadMenuButton");
        Host.Tap("ClearButton");
        Host.Wait(0.3f);
        Assert.Equal(0, Count("Note"));
        Host.Tap("BackButton");
        Assert.Equal("HomePanel", Singleton<PanelManager>.Instance.currentPanel.name);
        // Saving and leaving does not change the loaded tune.
        Assert.Equal("Ode to Joy", Player.data.title);
        Restart();
        MusicData saved = Assert.Single(Game.myMusicData);
        Assert.Equal(("Morning", 2), (saved.title, saved.data.Length));
        Host.Tap("ComposerButton");
        TapCell(0, 5);
        Host.Tap("SaveMenuButton");
        Host.Type("TitleField", "Evening");
        Heard();
        // Save and Play goes home, plays the new tune at once, shows its title and also keeps it.
        Host.Tap("SaveAndPlayButton");
        Host.Wait(0.1f);
        Assert.Equal("HomePanel", Singleton<PanelManager>.Instance.currentPanel.name);
        Assert.Equal(("Evening", Music.MusicStatus.PLAYING), (Player.data.title, Player.currentStatus));
        Assert.Equal("Evening", TextOf("MusicTitle"));
        Assert.Equal(new[] { "F4" }, Heard());
        Assert.Contains(Game.myMusicData, m => m.title == "Evening");
        // Going back still reaches home when the saved playlist is empty.
        PlayerPrefs.SetString("MyPlaylist", "{\"items\":[]}");
        Restart();
        Host.Tap("ComposerButton");
        Host.Tap("BackButton");
        Assert.Equal("HomePanel", Singleton<PanelManager>.Instance.currentPanel.name);
    }

    [Fact]
    public void J7_EditForksABuiltInTuneAndSavesAnOwnTuneInPlace()
    {
        Host.Tap("LibraryButton");
        Host.Tap("MoreButton");
        Host.Tap("RowEdit");
        Host.Wait(0.1f);
        Assert.Equal("EDIT MUSIC", TextOf("Title"));
        Assert.Equal(15, Count("Note"));
        Host.Tap("SaveMenuButton");
        // Saving an edited built-in tune adds an own copy with composer Me and a new Id, leaving
        // the built-in tune's composer unchanged.
        Host.Tap("SaveButton");
        MusicData own = Assert.Single(Game.myMusicData);
        Assert.Equal("Me", own.composer);
        Assert.NotEqual(1, own.Id);
        Assert.Equal("Beethoven", Game.musicData[0].composer);
        Host.Tap("BackButton");
        Host.Tap("LibraryButton");
        Host.Tap("YourMusicTab");
        Host.Tap("RowEdit");
        TapCell(30, 0);
        Host.Tap("SaveMenuButton");
        Host.Tap("SaveButton");
        // Saving an own tune replaces it in place: same Id, 16 notes, sound kept.
        Assert.Equal((own.Id, 16, "Classic"), (Assert.Single(Game.myMusicData).Id, Game.myMusicData[0].data.Length, Game.myMusicData[0].sound));
    }

    [Fact]
    public void J8_LibraryTabsSearchDeletePreviewAndPlay()
    {
        SaveTune("Mine");
        Host.Tap("LibraryButton");
        Assert.Equal(3, Count("LibraryRow"));
        // Any query word matches, ignoring case and extra spaces.
        Host.Type("SearchField", "TWINKLE  jacques ");
        Assert.Equal(2, Count("LibraryRow"));
        Host.Tap("ClearButton");
        Assert.Equal(3, Count("LibraryRow"));
        Host.Tap("YourMusicTab");
        Assert.Equal("Mine", TextOf("MainText"));
        // Delete stays disabled until a row is checked.
        Assert.False(Get<Button>("DeleteButton").interactable);
        Host.Tap("Toggle");
        Host.Tap("DeleteButton");
        Host.Wait(0.1f);
        Assert.Equal(0, Count("LibraryRow"));
        Host.Tap("LibraryTab");
        // Previewing a row goes home and plays that tune.
        Host.Tap("RowPreview", 3);
        Assert.Equal("HomePanel", Singleton<PanelManager>.Instance.currentPanel.name);
        Assert.Equal(("Frere Jacques", Music.MusicStatus.PLAYING), (Player.data.title, Player.currentStatus));
        Host.Tap("LibraryButton");
        Host.Tap("Toggle", 3);
        Host.Tap("Toggle", 2);
        Host.Tap("PlayButton");
        Assert.Equal("PlaylistPanel", Singleton<PanelManager>.Instance.currentPanel.name);
        Restart();
        Assert.Empty(Game.myMusicData);
        // The deletion is kept, and the checked tunes come first in list order, 2 then 3, ahead of
        // tune 1.
        Assert.Equal(new long[] { 2, 3, 1 }, Game.musicIDs.Select(i => i.Id));
    }

    [Fact]
    public void J9_PlaylistChecksEnableButtonsAndPlayKeepsTheSelection()
    {
        Host.Tap("PlaylistButton");
        Assert.Equal(3, Count("PlaylistRow"));
        Assert.True(Get<PanelToggleButton>("Toggle", 1).status && Get<Button>("PlayButton").interactable);
        Host.Tap("ToggleAllButton");
        Host.Tap("ToggleAllButton");
        // Toggling all twice unchecks every row, disabling Play and Delete until one row is
        // checked.
        Assert.False(Get<Button>("PlayButton").interactable || Get<Button>("DeleteButton").interactable);
        Host.Tap("Toggle", 3);
        Assert.True(Get<Button>("PlayButton").interactable && Get<Button>("DeleteButton").interactable);
        Host.Tap("MoreButton", 1);
        Host.Tap("RowDelete", 1);
        // A row's delete action collapses it to zero height.
        Assert.Equal(0, Get<LayoutElement>("PlaylistRow", 1).preferredHeight);
        Host.Tap("PlayButton");
        Assert.Equal(("Frere Jacques", Music.MusicStatus.PLAYING), (Player.data.title, Player.currentStatus));
        // Only checked tunes go into the current playlist.
        Assert.Single(Game.currentPlayList);
        Restart();
        Host.Tap("PlaylistButton");
        // Checks survive a reload.
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(1, 3).Select(i => Get<PanelToggleButton>("Toggle", i).status));
        Host.Type("SearchField", "jacques ");
        Assert.Equal(1, Count("PlaylistRow"));
    }

    [Fact]
    public void J10_BoxSettingsAreAppliedAndKept()
    {
        Host.Tap("MusicBoxButton");
        Assert.True(Shown("BoxGroup") && !Shown("BGGroup"));
        Assert.Equal(new[] { "Box0" }, Host.Active().Where(g => g.name == "Check").Select(g => g.transform.parent.name));
        Host.Tap("Box2");
        Host.Tap("BackgroundTab");
        Host.Tap("Background1");
        // Leaving the screen applies both choices, and a reload keeps them.
        Host.Tap("BackButton");
        Host.Wait(0.1f);
        Assert.True(Shown("GoldenBox") && Shown("WoodBackground"));
        Assert.False(Shown("ClassicBox") || Shown("SkyBackground"));
        Restart();
        Assert.True(Shown("GoldenBox") && Shown("WoodBackground"));
        Host.Tap("MusicBoxButton");
        Assert.Equal(new[] { "Box2" }, Host.Active().Where(g => g.name == "Check").Select(g => g.transform.parent.name));
    }

    [Fact]
    public void J11_RowsSlideCentreTextWithoutASubLineAndGrowForTallText()
    {
        SaveTune(new string('x', 120), "");
        Host.Tap("LibraryButton");
        Host.Wait(0.1f);
        // Built-in rows keep height 80 and lower-left text, while an own row without a sub line
        // centres its text and grows past 80.
        Assert.Equal(80, Get<LayoutElement>("LibraryRow").preferredHeight);
        Assert.Equal(TextAnchor.LowerLeft, Get<Text>("MainText").alignment);
        Host.Tap("YourMusicTab");
        Host.Wait(0.1f);
        PanelListItem row = Get<PanelListItem>("LibraryRow");
        Assert.Equal(TextAnchor.MiddleLeft, Get<Text>("MainText").alignment);
        Assert.False(Shown("SubText"));
        Assert.True(row.GetComponent<LayoutElement>().preferredHeight > 80);
        Host.Tap("MoreButton");
        // More slides the wrapper 120 left; a second tap slides it back.
        Assert.Equal((-120, -120), (row.wrapper.offsetMin.x, row.wrapper.offsetMax.x));
        Host.Tap("MoreButton");
        Assert.Equal(0, row.wrapper.offsetMin.x);
    }

    [Fact]
    public void J12_ParticlesFollowThePointerOnHomeOnly()
    {
        ParticleSystem particles = Get<ParticleSystem>("Particles");
        Engine.Frame(() => Input.Press(new Vector3(200, 400, 0)));
        Assert.True(particles.isPlaying);
        Engine.Frame(() => Input.Move(new Vector3(300, 450, 0)));
        // The particles sit under the pointer at z 21.
        Assert.Equal((300, 450, 21), (particles.transform.position.x, particles.transform.position.y, particles.transform.position.z));
        Engine.Frame(Input.Release);
        Assert.False(particles.isPlaying);
        Host.Tap("LibraryButton");
        Host.Drag("LibraryPanel", 50, 50, new Vector3(600, 600, 0));
        // While the library is open a drag neither moves nor starts the particles.
        Assert.Equal(300, particles.transform.position.x);
        Assert.False(particles.isPlaying);
    }

    [Fact]
    public void J13_ACappedPanelIsPaddedEvenly()
    {
        Host.Tap("LibraryButton");
        RectTransform content = (RectTransform)Host.Find("Content").transform;
        // Padding splits the excess evenly: (1080-900)/2 = 90 and (1500-900)/2 = 300.
        Assert.Equal((90, -90), (content.offsetMin.x, content.offsetMax.x));
        Screen.width = 1500;
        Engine.Frame();
        Assert.Equal((300, -300), (content.offsetMin.x, content.offsetMax.x));
    }

    [Fact]
    public void J14_TheScrubPropFollowsTheDragAndSnapsToTheNearerEnd()
    {
        Animator crank = Get<Animator>("Crank");
        Host.Drag("Crank", 0, -30);
        Assert.Equal("ControlAction", crank.stateName);
        // Letting go at 0.25-0.3 snaps back to 0, while a 70-unit drag snaps on to 1.
        Assert.InRange(crank.normalizedTime, 0.25f, 0.3f);
        Host.Wait(0.6f);
        Assert.Equal(0, crank.normalizedTime);
        Host.Drag("Crank", 0, -70);
        Host.Wait(0.6f);
        Assert.Equal(1, crank.normalizedTime);
    }

    [Fact]
    public void J15_ColourHelpersMapAndChangeChannels()
    {
        Color c = ColorUtils.CreateRGBColor(255, 51, 300, -5);
        // Channels on a 0-255 scale are clamped: 300 gives 1, -5 gives 0, 51 gives 0.2.
        Assert.Equal((1f, 0.2f, 1f, 0f), (c.r, c.g, c.b, c.a));
        ColorUtils.SetRed(ref c, 0);
        ColorUtils.SetGreen(ref c, 255);
        ColorUtils.SetBlue(ref c, 102);
        ColorUtils.SetAlpha(ref c, 255);
        Assert.Equal((0f, 1f, 0.4f, 1f), (c.r, c.g, c.b, c.a));
        // Omitting alpha gives 1.
        Assert.Equal(1, ColorUtils.CreateRGBColor(0, 0, 0).a);
    }
}
