/*
 * Checks the rules beneath the jobs by calling panel, composer, playlist and player methods
 * directly, tapping only to reach a screen. panelList is read by index as home, composer,
 * playlist, library and music box, which is how the GoTo test maps its targets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, related cases grouped.</summary>
public class RuleTests : SceneTest
{
    static PanelManager Panels => Singleton<PanelManager>.Instance;

    [Fact]
    public void GoToShowsEachTargetOnceOverHomeAndHomeAlwaysResets()
    {
        Panel[] panels = Panels.panelList.ToArray();
        var targets = new[] { Panel.ActionID.GoToComposer, Panel.ActionID.GoToPlaylist, Panel.ActionID.GoToLibrary, Panel.ActionID.GoToMusicBox };
        int[] index = { 1, 2, 3, 4 };
        for (int i = 0; i < targets.Length; i++)
        {
            // GoTo twice still shows the target once over home, the next target hides it, and
            // GoToHome hides the other and makes home current.
            Panels.GoTo(targets[i]);
            Panels.GoTo(targets[i]);
            Assert.Same(panels[index[i]], Panels.currentPanel);
            Assert.True(panels[index[i]].gameObject.activeSelf && panels[0].gameObject.activeSelf);
            Panel next = panels[index[(i + 1) % 4]];
            Panels.GoTo(targets[(i + 1) % 4]);
            Assert.False(panels[index[i]].gameObject.activeSelf);
            Panels.GoTo(Panel.ActionID.GoToHome);
            Assert.False(next.gameObject.activeSelf);
            Assert.Same(panels[0], Panels.currentPanel);
        }
        // Opening the composer clears the loop flag; going home clears the player text, sets the
        // loop flag and enables the switch even when home is already current.
        Panels.GoTo(Panel.ActionID.GoToComposer);
        Assert.False(Game.isLoop);
        Panels.GoTo(Panel.ActionID.GoToHome);
        Player.text.text = "x";
        Game.isLoop = false;
        Singleton<MusicBoxManager>.Instance.GetCurrentMusicBox().SetEnable(false);
        Panels.GoTo(Panel.ActionID.GoToHome);
        Assert.Equal(("", true, true), (Player.text.text, Game.isLoop, Get<PropsGestureMapper>("Switch").enabled));
    }

    [Fact]
    public void PanelListRegistersOnceUnregistersAndPopsTheLast()
    {
        Panel[] panels = Panels.panelList.ToArray();
        // A listed panel is not added twice; unregistered and registered again it goes last, and
        // PopLastPanel removes that last entry.
        Panels.RegisterPanel(panels[1]);
        Assert.Equal(5, Panels.panelList.Count);
        Panels.UnRegisterPanel(panels[1]);
        Panels.RegisterPanel(panels[1]);
        Assert.Same(panels[1], Panels.panelList[4]);
        Assert.Same(panels[0], Panels.PopLastPanel());
        Assert.Equal(panels.Take(1).Concat(panels.Skip(2)), Panels.panelList);
    }

    [Fact]
    public void GridClicksMapToCellsAndToggleNotesByColumn()
    {
        Host.Tap("ComposerButton");
        PanelComposer c = Composer;
        // With 19-unit cells, x 40 is column 2 and y -19*23-1 is row 23; row 24 lies outside, so
        // only two notes appear.
        c.OnGridClick(new Vector3(40, -1, 0));
        c.OnGridClick(new Vector3(5, -19 * 23 - 1, 0));
        c.OnGridClick(new Vector3(5, -19 * 24 - 1, 0));
        Host.Wait(0.1f);
        Assert.Equal(2, Count("Note"));
        // The duration expected is the highest column holding a note.
        Assert.Equal(2, c.FindDataDuration());
        // CheckNote takes a column and a negated row and toggles: it adds (0,5) and removes (2,0),
        // so duration drops to 0.
        c.CheckNote(0, -5);
        c.CheckNote(2, 0);
        Host.Wait(0.3f);
        Assert.Equal(0, c.FindDataDuration());
        c.CheckNote(0, -23);
        c.CheckNote(0, -5);
        Assert.Equal(0, c.FindDataDuration());
        Host.Wait(0.3f);
        Assert.Equal(0, Count("Note"));
        // -45/19 is about -2.37, which snaps to column 2, so the time is 2 and x becomes -38.
        c.noteContent.localPosition = new Vector3(-45, 0, 0);
        Assert.Equal(2f, Call(c, "GetCurrentTime"));
        Assert.Equal(-38, c.noteContent.localPosition.x);
    }

    [Fact]
    public void SaveReplacesByIdOrAddsAndLoadSaveReadsBackWhatSaveWrote()
    {
        Host.Tap("ComposerButton");
        PanelComposer c = Composer;
        c.CheckNote(3, -5);
        c.CheckNote(1, -2);
        c.CheckNote(1, -7);
        // Save(true) only fills tmpData, with sorted column,row strings, the highest column as
        // duration and 24 rows from C4.
        c.Save(true);
        Assert.Empty(Game.myMusicData);
        Assert.Equal(new[] { "1,2", "1,7", "3,5" }, c.tmpData.data);
        Assert.Equal((3f, "C4", 24), (c.tmpData.duration, c.tmpData.solfa[0], c.tmpData.solfa.Length));
        c.Save(false);
        c.CheckNote(4, 0);
        c.Save(false);
        // Saving again under the same Id replaces the own tune; a copy with the next Id is added.
        Assert.Equal(4, Assert.Single(Game.myMusicData).data.Length);
        c.data = Object.Instantiate(c.data);
        c.data.Id++;
        c.Save(false);
        Assert.Equal(2, Game.myMusicData.Count);
        string[] saved = c.data.data;
        Call(c, "ClearAll");
        c.LoadSave(saved);
        c.Save(true);
        Assert.Equal(saved, c.tmpData.data);
    }

    [Fact]
    public void TempoLabelsCoverTheirRangesAndOutsideKeepsTheLastLabel()
    {
        Host.Tap("ComposerButton");
        PanelComposer c = Composer;
        // 239 is Very Slow, 240 Slow, 599 Fast and 600 Very Fast up to 720; 721 and 119 keep the
        // previous label, while the tempo still takes each value.
        var cases = new (float tempo, string label)[] { (120, "Very Slow"), (239, "Very Slow"), (240, "Slow"), (360, "Normal"), (480, "Fast"), (599, "Fast"), (600, "Very Fast"), (720, "Very Fast"), (721, "Very Fast"), (119, "Very Fast") };
        foreach (var (tempo, label) in cases)
        {
            c.UpdateTempo(tempo);
            Assert.Equal((label, (int)tempo), (c.tempoTxt.text, c.tmpData.tempo));
        }
    }

    [Fact]
    public void SearchMatchesAnyQueryWordIgnoringCaseAndDeselectsHiddenRows()
    {
        Host.Tap("LibraryButton");
        // With all rows checked, a search unchecks the rows it hides.
        Host.Tap("ToggleAllButton");
        PanelLibrary library = (PanelLibrary)Panels.panelList[3];
        Host.Type("SearchField", "STAR");
        Assert.Equal(1, Count("LibraryRow"));
        Assert.Equal(new[] { false, true, false }, library.itemList.Select(r => r.status));
        Host.Type("SearchField", "joy frere");
        Assert.Equal(2, Count("LibraryRow"));
        Host.Type("SearchField", "zzz");
        Assert.Equal(0, Count("LibraryRow"));
        // An empty query shows every row and hides the clear button.
        Host.Type("SearchField", "");
        Assert.Equal(3, Count("LibraryRow"));
        Assert.False(Shown("ClearButton"));
    }

    [Fact]
    public void LibraryPlayPutsSelectedTunesFirstEachOnce()
    {
        SaveTune("Mine");
        Host.Tap("LibraryButton");
        Host.Tap("Toggle", 3);
        Host.Tap("PlayButton");
        Host.Tap("BackButton");
        Host.Tap("LibraryButton");
        Host.Tap("YourMusicTab");
        Host.Tap("Toggle");
        Host.Tap("PlayButton");
        long mine = Game.myMusicData[0].Id;
        // Each Play moves its checked tunes to the front, the rest keeping their order.
        Assert.Equal(new[] { mine, 3, 1, 2 }, Game.musicIDs.Select(i => i.Id));
        Assert.Equal(new[] { "Mine", "Frere Jacques", "Ode to Joy", "Twinkle Twinkle Little Star" }, Game.myPlayList.Select(m => m.title));
    }

    [Fact]
    public void ProcessPlaylistSkipsADeletedOwnTuneAndKeepsEachSelectedFlag()
    {
        SaveTune("Mine");
        Game.musicIDs.Insert(0, new GameManager.playlistItemData(Game.myMusicData[0].Id, false));
        Game.musicIDs[2] = new GameManager.playlistItemData(2, false);
        Game.ProcessPlaylist();
        // ProcessPlaylist keeps each item's selected flag.
        Assert.Equal(new[] { false, true, false, true }, Game.myPlayList.Select(m => m.selected));
        Host.Tap("LibraryButton");
        Host.Tap("YourMusicTab");
        Host.Tap("Toggle");
        Host.Tap("DeleteButton");
        Host.Tap("BackButton");
        Host.Tap("PlaylistButton");
        // Deleting the own tune drops it from the playlist.
        Assert.Equal(new[] { "Ode to Joy", "Twinkle Twinkle Little Star", "Frere Jacques" }, Game.myPlayList.Select(m => m.title));
        Assert.Equal(new[] { true, false, true }, Game.myPlayList.Select(m => m.selected));
    }

    [Fact]
    public void CheckDiffAppliesAndKeepsOnlyWhatChanged()
    {
        MusicBoxManager boxes = Singleton<MusicBoxManager>.Instance;
        MusicBox box = boxes.GetCurrentMusicBox();
        Host.Tap("MusicBoxButton");
        Host.Tap("BackgroundTab");
        Host.Tap("Background2");
        Host.Tap("PlayButton");
        Assert.Same(box, boxes.GetCurrentMusicBox());
        // Changing only the background keeps the same box and writes no box setting; changing the
        // box swaps it and stores both settings.
        Assert.True(Shown("NightBackground") && !PlayerPrefs.HasKey("MusicBoxSetting"));
        Host.Tap("MusicBoxButton");
        Host.Tap("Box1");
        Host.Tap("BackButton");
        Assert.NotSame(box, boxes.GetCurrentMusicBox());
        Assert.True(Shown("WoodenBox") && Shown("NightBackground"));
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("MusicBoxSetting"), PlayerPrefs.GetInt("BGSetting")));
    }

    [Fact]
    public void SwitchSnapsToTheNearerEndAndWithoutSnapFiresOnlyAtTheEnds()
    {
        Animator lever = Get<Animator>("Switch");
        Host.Drag("Switch", 0, -50);
        Host.Wait(0.6f);
        // 50 falls back to 0, leaving the player stopped; 51 passes halfway, going to 1 and
        // playing.
        Assert.Equal((0f, Music.MusicStatus.STOPPED), (lever.normalizedTime, Player.currentStatus));
        Host.Drag("Switch", 0, -51);
        Host.Wait(0.6f);
        Assert.Equal((1f, Music.MusicStatus.PLAYING), (lever.normalizedTime, Player.currentStatus));
        Get<PropsGestureMapper>("Switch").snapBack = false;
        Host.Drag("Switch", 0, 40);
        Host.Wait(0.6f);
        // Without snap back the lever stays where it is left, 40 down from 1 giving 0.6; only
        // reaching 0 or 1 pauses or plays.
        Assert.Equal((0.6f, Music.MusicStatus.PLAYING), (lever.normalizedTime, Player.currentStatus));
        Host.Drag("Switch", 0, 100);
        Assert.Equal((0f, Music.MusicStatus.PAUSED), (lever.normalizedTime, Player.currentStatus));
        Host.Drag("Switch", 0, -100);
        Assert.Equal((1f, Music.MusicStatus.PLAYING), (lever.normalizedTime, Player.currentStatus));
    }

    [Fact]
    public void MaxSizeLeavesAZeroLimitAndALargerLimitAlone()
    {
        Host.Tap("LibraryButton");
        PanelComponentMaxSize max = Get<PanelComponentMaxSize>("Content");
        RectTransform rt = (RectTransform)max.transform;
        Assert.Equal((0, 0), (rt.offsetMin.y, rt.offsetMax.y));
        max.maxHeight = 1000;
        Engine.Frame();
        // A 1000 cap pads (1920-1000)/2 = 460 each side; a 0 limit or one above the screen size
        // pads nothing.
        Assert.Equal((460, -460), (rt.offsetMin.y, rt.offsetMax.y));
        max.maxWidth = 0;
        max.maxHeight = 2000;
        rt.offsetMin = rt.offsetMax = Vector2.zero;
        Engine.Frame();
        Assert.Equal((0, 0, 0, 0), (rt.offsetMin.x, rt.offsetMin.y, rt.offsetMax.x, rt.offsetMax.y));
    }

    [Fact]
    public void MusicPausesResumesEndsAndTheLoopWrapsToTheFirstTune()
    {
        MusicData last = Game.currentPlayList[2];
        Player.Init(last);
        Player.Play();
        Host.Wait(0.05f);
        Player.Pause();
        Host.Wait(1);
        Assert.Equal(new[] { "C4" }, Heard());
        Player.Play();
        Host.Wait(0.3f);
        // Resuming after a pause plays D4 next rather than starting over.
        Assert.Equal(new[] { "D4" }, Heard());
        Host.Wait(4);
        // With looping on, the last tune wraps to the first.
        Assert.Equal((Game.currentPlayList[0], Music.MusicStatus.PLAYING), (Player.data, Player.currentStatus));
        Game.isLoop = false;
        Player.Init(last);
        Player.Play();
        Host.Wait(4.5f);
        // With looping off the last tune stops and marks the end, and Play starts over from C4.
        Assert.Equal((last, Music.MusicStatus.STOPPED, true), (Player.data, Player.currentStatus, Player.isEnd));
        Heard();
        Player.Play();
        Host.Wait(0.05f);
        Assert.Equal(new[] { "C4" }, Heard());
    }
}
