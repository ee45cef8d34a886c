/*
 * Builds the scene in code: a Prefabs root of templates (three box looks, a grid cell, a note, row
 * option buttons and two list-row variants) and a Scene root with the managers, the music box
 * manager and its backgrounds, and a canvas of five panels. Both roots stay inactive while fields
 * are wired; only Scene is then activated and one frame run, so Prefabs never appears among Host's
 * active objects. Every builder goes through Node, and Button ties a click to a listener method
 * given by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part of loading the scene: builds the objects that the scene and its prefabs
/// hold, with the children, components and field values that the scripts look up, under an
/// inactive root, then activates it.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Order matters: index i names the box prefab and the music box panel's Box i select button,
    /// and looks[0] is the box shown at start.
    /// </summary>
    static readonly string[] looks = { "ClassicBox", "WoodenBox", "GoldenBox" };
    /// <summary>
    /// The same order is used for the manager's background list and the Background i select
    /// buttons.
    /// </summary>
    static readonly string[] backgrounds = { "SkyBackground", "WoodBackground", "NightBackground" };

    public static void Load()
    {
        Engine.Reset();
        GameObject prefabs = Node("Prefabs", null);
        // Prefabs is never activated.
        prefabs.SetActive(false);
        GameObject scene = Node("Scene", null);
        scene.SetActive(false);

        var boxPrefabs = new List<GameObject>();
        // boxPrefabs keeps the order of looks and becomes the manager's musicBoxSetting.
        foreach (string look in looks) boxPrefabs.Add(Box(look, prefabs.transform));
        GameObject gridCell = Node("GridCell", prefabs.transform, 0, 0, typeof(Image));
        PanelNoteCircle note = Node("Note", prefabs.transform).AddComponent<PanelNoteCircle>();
        note.icon = (RectTransform)Node("Icon", note.transform, 0, 0, typeof(Image)).transform;
        // The note's icon starts at zero scale.
        note.icon.localScale = Vector3.zero;
        // The option buttons are prefab children of their own, not of a row; Row only lists them
        // in its option wrapper.
        GameObject preview = Button<PanelButton>("RowPreview", prefabs.transform, Panel.ActionID.ListItemPreview, "Preview", 0, 0).gameObject;
        GameObject edit = Button<PanelButton>("RowEdit", prefabs.transform, Panel.ActionID.ListItemEdit, "Edit", 0, 0).gameObject;
        GameObject delete = Button<PanelButton>("RowDelete", prefabs.transform, Panel.ActionID.ListItemDelete, "Delete", 0, 0).gameObject;
        // Library rows offer Preview and Edit and have no row button; playlist rows offer Delete
        // and get a RowButton.
        GameObject libraryRow = Row("LibraryRow", prefabs.transform, new[] { preview, edit }, false);
        GameObject playlistRow = Row("PlaylistRow", prefabs.transform, new[] { delete }, true);

        PanelManager panelManager = Node("PanelManager", scene.transform).AddComponent<PanelManager>();
        Node("EventManager", scene.transform).AddComponent<EventManager>();
        Node("GameManager", scene.transform).AddComponent<GameManager>();
        Music music = Node("Music", scene.transform).AddComponent<Music>();
        music.audio = music.gameObject.AddComponent<AudioSource>();
        MusicBoxManager boxManager = Node("MusicBoxManager", scene.transform, 540, 900).AddComponent<MusicBoxManager>();
        boxManager.musicBoxSetting = boxPrefabs;
        // This offset cancels the manager's (540, 900), so Backgrounds sits at the world origin
        // and each background at (540, 960) in world terms.
        GameObject bgs = Node("Backgrounds", boxManager.transform, -540, -900);
        foreach (string bg in backgrounds) boxManager.backgrounds.Add(Node(bg, bgs.transform, 540, 960, typeof(Image)));
        // A live copy of the first look under the manager, with setting pointing at the prefab of
        // the same look.
        boxManager.currentMusicBox = Box(looks[0], boxManager.transform).GetComponent<MusicBox>();
        boxManager.currentMusicBox.setting = boxPrefabs[0];

        Transform canvas = Node("Canvas", scene.transform).transform;
        PanelHome home = Home(canvas, music);
        PanelComposer composer = Composer(canvas, gridCell, note.gameObject);
        PanelPlaylist playlist = Playlist(canvas, playlistRow);
        PanelLibrary library = Library(canvas, libraryRow);
        PanelMusicBox musicBox = MusicBoxPanel(canvas);
        // Panel order is home, composer, playlist, library, music box; home is current and the
        // rest start hidden.
        panelManager.panelList = new List<Panel> { home, composer, playlist, library, musicBox };
        panelManager.currentPanel = home;
        foreach (Panel p in new Panel[] { composer, playlist, library, musicBox }) p.gameObject.SetActive(false);

        // Scene is activated only after all wiring, and one frame runs before Load returns, so the
        // first command sees the scene after that frame.
        scene.SetActive(true);
        Engine.Frame();
    }

    static GameObject Node(string name, Transform parent, float x = 0, float y = 0, params System.Type[] components)
    {
        // Every node gets a RectTransform, which is why the casts to RectTransform in this class
        // hold.
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent);
        // Set after parenting, so the position is relative to the parent; a null parent makes a
        // root.
        g.transform.localPosition = new Vector3(x, y, 0);
        foreach (System.Type t in components) g.AddComponent(t);
        return g;
    }

    static Text Label(string name, Transform parent, string text, float x = 0, float y = 0, int fontSize = 24)
    {
        Text t = Node(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        t.fontSize = fontSize;
        return t;
    }

    /// <summary>A button whose click calls the listener's method, by default its own OnClick.</summary>
    static T Button<T>(string name, Transform parent, Panel.ActionID action, string label, float x, float y, Object listener = null, string method = "OnClick") where T : PanelButton
    {
        // Image and Button come first, then the PanelButton subtype the caller asked for.
        GameObject g = Node(name, parent, x, y, typeof(Image), typeof(Button));
        T button = g.AddComponent<T>();
        button.actionID = action;
        // Host.Screen skips objects named "Label" and prints a button's child text on the button's
        // own line, so each button shows as one line with its caption.
        Label("Label", g.transform, label);
        // With no listener given, the button's own OnClick is wired.
        g.GetComponent<Button>().onClick.AddPersistentListener(listener ?? button, method);
        return button;
    }

    static PanelToggleButton Toggle(string name, Transform parent, Panel.ActionID action, string on, string off, float x, float y, Object listener = null, string method = "OnClick")
    {
        // A toggle starts showing its off text.
        PanelToggleButton toggle = Button<PanelToggleButton>(name, parent, action, off, x, y, listener, method);
        toggle.txtIconOn = on;
        toggle.txtIconOff = off;
        return toggle;
    }

    static GameObject Box(string look, Transform parent)
    {
        GameObject box = Node(look, parent, 0, 0, typeof(Image), typeof(MusicBox));
        // Switch at (300, 300) and Crank at (-300, 300) sit mirrored on the box; each script's
        // root is the node it sits on.
        GameObject lever = Node("Switch", box.transform, 300, 300, typeof(Animator));
        PropsGestureMapper mapper = lever.AddComponent<PropsGestureMapper>();
        mapper.root = lever;
        mapper.stateName = "SwitchAction";
        mapper.mapTo = PropsGestureMapper.Mapping.MOUSE_POSITION_Y;
        GameObject crank = Node("Crank", box.transform, -300, 300, typeof(Animator));
        crank.AddComponent<Test>().root = crank;
        return box;
    }

    /// <summary>The list-row prefab; its option buttons sit three levels below the row.</summary>
    static GameObject Row(string name, Transform parent, GameObject[] options, bool rowButton)
    {
        GameObject row = Node(name, parent, 0, 0, typeof(LayoutElement));
        // Host.Screen prints this as height=80.
        row.GetComponent<LayoutElement>().preferredHeight = 80;
        PanelListItem item = row.AddComponent<PanelListItem>();
        // The chained assignment turns on all three flags.
        item.showToggleButton = item.showMoreButton = item.showIcon = true;
        item.iconTxt = "~";
        GameObject wrapper = Node("Wrapper", row.transform);
        item.wrapper = (RectTransform)wrapper.transform;
        // This toggle's click goes to the row item's ToggleStatus, not to the toggle's own
        // OnClick.
        item.toggleButton = Toggle("Toggle", wrapper.transform, Panel.ActionID.NoAction, "[x]", "[ ]", 40, 0, item, "ToggleStatus");
        item.icon = Button<PanelButton>("Icon", wrapper.transform, Panel.ActionID.NoAction, "", 100, 0);
        GameObject txt = Node("Text", wrapper.transform, 160, 0, typeof(ContentSizeFitter));
        item.txtWrapper = (RectTransform)txt.transform;
        // MainText at the top and SubText 30 lower in a smaller font, both 600 wide and starting
        // empty.
        foreach (Text t in new[] { Label("MainText", txt.transform, "", 0, 0, 24), Label("SubText", txt.transform, "", 0, -30, 20) })
        {
            t.gameObject.AddComponent<ContentSizeFitter>();
            ((RectTransform)t.transform).sizeDelta = new Vector2(600, 0);
        }
        // Only PlaylistRow gets a RowButton, since Load passes true just for it.
        if (rowButton) Button<PanelButton>("RowButton", wrapper.transform, Panel.ActionID.ListItemClick, "", 500, 0);
        item.moreButton = Toggle("MoreButton", wrapper.transform, Panel.ActionID.NoAction, ">", "...", 1000, 0);
        // MoreButton keeps its own OnClick listener from Toggle and gains the item's OnToggleMore,
        // so a tap reaches both.
        item.moreButton.GetComponent<Button>().onClick.AddPersistentListener(item, "OnToggleMore");
        // The path is Row/Options/OptionWrapper, with Options a sibling of Wrapper rather than
        // inside it.
        PanelOptionWrapper optionWrapper = Node("OptionWrapper", Node("Options", row.transform).transform, 900, 0).AddComponent<PanelOptionWrapper>();
        optionWrapper.buttons = options;
        optionWrapper.item = item;
        item.optionWrapper = optionWrapper;
        return row;
    }

    static PanelHome Home(Transform canvas, Music music)
    {
        PanelHome home = Node("HomePanel", canvas).AddComponent<PanelHome>();
        music.text = Label("MusicTitle", home.transform, "", 540, 1700);
        string[] names = { "ComposerButton", "PlaylistButton", "LibraryButton", "MusicBoxButton", "ShopButton" };
        Panel.ActionID[] actions = { Panel.ActionID.GoToComposer, Panel.ActionID.GoToPlaylist, Panel.ActionID.GoToLibrary, Panel.ActionID.GoToMusicBox, Panel.ActionID.GoToShop };
        // Buttons sit 200 apart on y 150 at x = 140, 340, 540, 740, 940; labels drop "Button", so
        // ShopButton reads Shop.
        for (int i = 0; i < names.Length; i++)
            Button<PanelButton>(names[i], home.transform, actions[i], names[i].Replace("Button", ""), 140 + 200 * i, 150);
        Node("Particles", home.transform, 0, 0, typeof(ParticleSystem), typeof(MouseFollowMe));
        return home;
    }

    static PanelComposer Composer(Transform canvas, GameObject gridCell, GameObject note)
    {
        PanelComposer composer = Node("ComposerPanel", canvas).AddComponent<PanelComposer>();
        Transform c = composer.transform;
        composer.girdPrefab = gridCell;
        composer.notePrefab = note;
        composer.defaultDuration = 1;
        composer.audio = composer.gameObject.AddComponent<AudioSource>();
        composer.PanelTitle = Label("Title", c, "", 540, 1850);
        Button<PanelButton>("BackButton", c, Panel.ActionID.BackButton, "Back", 80, 1850);
        composer.playButton = Toggle("PlayButton", c, Panel.ActionID.PlayMusicButton, "Stop", "Play", 1000, 1850);
        Button<PanelButton>("SaveMenuButton", c, Panel.ActionID.OpenSaveMenu, "Save", 700, 1750);
        Button<PanelButton>("ReloadMenuButton", c, Panel.ActionID.OpenReloadMenu, "Reload", 850, 1750);
        Button<PanelButton>("SettingButton", c, Panel.ActionID.OpenSettingPopup, "Settings", 1000, 1750);

        // Grid scrolls NoteContent, and its value changes go to PanelGridContent.OnGridScoll;
        // Host.Drag on an object under Grid moves this content along x by dx/10 on each of ten
        // frames and raises the same event.
        GameObject grid = Node("Grid", c, 100, 1600, typeof(ScrollRect));
        GameObject content = Node("NoteContent", grid.transform, 0, 0, typeof(PanelGridContent));
        composer.gridScrollRect = grid.GetComponent<ScrollRect>();
        composer.gridScrollRect.content = composer.noteContent = (RectTransform)content.transform;
        composer.gridScrollRect.onValueChanged.AddPersistentListener(content.GetComponent<PanelGridContent>(), "OnGridScoll");
        composer.gridWrapper = (RectTransform)Node("GridWrapper", content.transform).transform;
        // 120 columns by 24 rows at 19 units each gives 2280 by 456.
        composer.gridWrapper.sizeDelta = new Vector2(120 * 19, 24 * 19);
        composer.noteWrapper = (RectTransform)Node("NoteWrapper", content.transform).transform;
        composer.mask = Node("Mask", c, 540, 960, typeof(Image));
        composer.mask.SetActive(false);
        string[] names = { "C", "C_", "D", "D_", "E", "F", "F_", "G", "G_", "A", "A_", "B" };
        for (int row = 0; row < 24; row++)
        {
            // Two octaves: row 13 gives names[1] plus 4 + 1, so "C_5", a button NoteC_5 at y =
            // 1590 - 19 * 13 = 1343, marked sharp by its underscore.
            string noteName = names[row % 12] + (4 + row / 12);
            PanelNoteButton button = Button<PanelNoteButton>("Note" + noteName, c, Panel.ActionID.PanelNoteButtonClick, noteName, 50, 1590 - 19 * row);
            button.index = row;
            button.isSharp = noteName.Contains("_");
            composer.noteButtons.Add(button);
        }

        PopUp setting = Node("SettingPopup", c, 540, 960).AddComponent<PopUp>();
        Slider slider = Node("TempoSlider", setting.transform, 0, 100).AddComponent<Slider>();
        // The tempo slider runs from 120 to 720, and each change calls the composer's UpdateTempo.
        slider.minValue = 120;
        slider.maxValue = 720;
        slider.onValueChanged.AddPersistentListener(composer, "UpdateTempo");
        composer.tempSlider = slider;
        composer.tempoTxt = Label("TempoText", setting.transform, "", 0, 50);
        // All three popups have a button named CloseButton; Host.Find counts only active objects,
        // so with one popup open the name finds that popup's button.
        Button<PanelButton>("CloseButton", setting.transform, Panel.ActionID.CloseAllPopUp, "Close", 0, -100);

        PopUp save = Node("SavePopup", c, 540, 960).AddComponent<PopUp>();
        composer.musicTitle = Node("TitleField", save.transform, 0, 100).AddComponent<InputField>();
        composer.composerName = Node("ComposerField", save.transform, 0, 50).AddComponent<InputField>();
        Button<PanelButton>("SaveButton", save.transform, Panel.ActionID.SaveButton, "Save", -200, -100);
        Button<PanelButton>("SaveAndPlayButton", save.transform, Panel.ActionID.SaveAndPlayButton, "Save and Play", 0, -100);
        Button<PanelButton>("CloseButton", save.transform, Panel.ActionID.CloseAllPopUp, "Close", 200, -100);

        PopUp reload = Node("ReloadPopup", c, 540, 960).AddComponent<PopUp>();
        Button<PanelButton>("ReloadButton", reload.transform, Panel.ActionID.ReloadButton, "Reload", -200, -100);
        Button<PanelButton>("ClearButton", reload.transform, Panel.ActionID.ClearButton, "Clear", 0, -100);
        Button<PanelButton>("CloseButton", reload.transform, Panel.ActionID.CloseAllPopUp, "Close", 200, -100);

        composer.popups = new[] { setting, save, reload };
        foreach (PopUp p in composer.popups) p.gameObject.SetActive(false);
        return composer;
    }

    static PanelSeachBar SearchBar(Transform parent)
    {
        PanelSeachBar bar = Node("SearchBar", parent, 540, 1650).AddComponent<PanelSeachBar>();
        InputField field = Node("SearchField", bar.transform).AddComponent<InputField>();
        // Each edit of the search text calls the bar's OnValueChange.
        field.onValueChanged.AddPersistentListener(bar, "OnValueChange");
        // The clear button is built without the Button helper, so it has no Label child and no
        // PanelButton; it starts hidden and calls OnClear.
        bar.cleareButton = Node("ClearButton", bar.transform, 400, 0, typeof(Image), typeof(Button)).GetComponent<Button>();
        bar.cleareButton.onClick.AddPersistentListener(bar, "OnClear");
        bar.cleareButton.gameObject.SetActive(false);
        return bar;
    }

    static PanelTab Tabs(Transform parent, string first, string second)
    {
        PanelTab tab = Node("Tabs", parent, 0, 1750).AddComponent<PanelTab>();
        Panel.ActionID[] actions = { Panel.ActionID.LibraryTab, Panel.ActionID.YourMusicTab };
        string[] names = { first, second };
        for (int i = 0; i < 2; i++)
        {
            // Names are the label without spaces plus Tab, so LibraryTab and YourMusicTab, or
            // BoxTab and BackgroundTab; the actions stay LibraryTab and YourMusicTab for both
            // panels, and x is 300 and 780.
            PanelTabButton button = Button<PanelTabButton>(names[i].Replace(" ", "") + "Tab", tab.transform, actions[i], names[i], 300 + 480 * i, 0);
            button.tab = tab;
            button.normalColor = new Color(0.8f, 0.8f, 0.8f);
            button.pressedColor = Color.white;
            tab.tabs.Add(button);
        }
        return tab;
    }

    /// <summary>Back, toggle all, a spacer, Delete and Play, as the list panels' action bars hold them.</summary>
    static Transform ActionBar(Transform parent, Panel.ActionID deleteAction, out PanelToggleButton toggleAll, out GameObject empty, out GameObject delete)
    {
        Transform bar = Node("ActionBar", parent, 0, 100).AddComponent<PanelActionBar>().transform;
        Button<PanelButton>("BackButton", bar, Panel.ActionID.BackButton, "Back", 80, 0);
        toggleAll = Toggle("ToggleAllButton", bar, Panel.ActionID.ToggleAllListItem, "[x] All", "[ ] All", 280, 0);
        // EmptyButton is a bare node with no Button or Image.
        empty = Node("EmptyButton", bar, 540, 0);
        // The delete action comes from the caller: ListItemDelete for the library, NoAction for
        // the playlist.
        delete = Button<PanelButton>("DeleteButton", bar, deleteAction, "Delete", 760, 0).gameObject;
        return bar;
    }

    static PanelLibrary Library(Transform canvas, GameObject row)
    {
        PanelLibrary library = Node("LibraryPanel", canvas).AddComponent<PanelLibrary>();
        Label("Title", library.transform, "LIBRARY", 540, 1850);
        // Both tabs' rows use the same row prefab.
        library.libraryListItemRef = library.yourMusicListItemRef = row;
        library.tab = Tabs(library.transform, "Library", "Your Music");
        library.searchBar = SearchBar(library.transform);
        // Only the library's content gets a 900 max width; the playlist's Content has none.
        GameObject content = Node("Content", library.transform, 0, 0, typeof(PanelComponentMaxSize));
        content.GetComponent<PanelComponentMaxSize>().maxWidth = 900;
        library.contentWrapper = Node("Rows", content.transform, 0, 1500).transform;
        Transform bar = ActionBar(library.transform, Panel.ActionID.ListItemDelete, out library.toggleButton, out library.emptyButton, out library.deleteButton);
        Button<PanelButton>("PlayButton", bar, Panel.ActionID.PlayMusicButton, "Play", 980, 0);
        return library;
    }

    static PanelPlaylist Playlist(Transform canvas, GameObject row)
    {
        PanelPlaylist playlist = Node("PlaylistPanel", canvas).AddComponent<PanelPlaylist>();
        Label("Title", playlist.transform, "PLAYLIST", 540, 1850);
        playlist.libraryListItemRef = row;
        playlist.searchBar = SearchBar(playlist.transform);
        playlist.contentWrapper = Node("Rows", Node("Content", playlist.transform).transform, 0, 1500).transform;
        Transform bar = ActionBar(playlist.transform, Panel.ActionID.NoAction, out playlist.toggleButton, out playlist.emptyButton, out playlist.deleteButton);
        // Only the playlist keeps a reference to its Play button.
        playlist.playButton = Button<PanelButton>("PlayButton", bar, Panel.ActionID.PlayMusicButton, "Play", 980, 0);
        return playlist;
    }

    static PanelMusicBox MusicBoxPanel(Transform canvas)
    {
        PanelMusicBox panel = Node("MusicBoxPanel", canvas).AddComponent<PanelMusicBox>();
        Label("Title", panel.transform, "MUSIC BOX", 540, 1850);
        panel.tab = Tabs(panel.transform, "Box", "Background");
        panel.scollContent = (RectTransform)Node("ScrollContent", panel.transform, 0, 1500).transform;
        // The scroll content doubles as the content wrapper, and both select groups live in it.
        panel.contentWrapper = panel.scollContent;
        panel.boxGroup = Node("BoxGroup", panel.scollContent);
        panel.bgGroup = Node("BGGroup", panel.scollContent);
        // Select i uses looks[i] or backgrounds[i]; type is 0 in the box group and 1 in the
        // background group, and x runs 200, 540, 880.
        for (int i = 0; i < 3; i++)
        {
            panel.boxSelectButtons.Add(Select("Box" + i, panel.boxGroup.transform, looks[i], i, 0));
            panel.bgSelectButtons.Add(Select("Background" + i, panel.bgGroup.transform, backgrounds[i], i, 1));
        }
        // This bar has only Back and Play, without ActionBar's toggle-all, spacer and Delete.
        Transform bar = Node("ActionBar", panel.transform, 0, 100).AddComponent<PanelActionBar>().transform;
        Button<PanelButton>("BackButton", bar, Panel.ActionID.BackButton, "Back", 80, 0);
        Button<PanelButton>("PlayButton", bar, Panel.ActionID.PlayMusicButton, "Play", 980, 0);
        return panel;
    }

    static PanelSelectButton Select(string name, Transform parent, string label, int index, int type)
    {
        PanelSelectButton button = Button<PanelSelectButton>(name, parent, Panel.ActionID.ListItemSelect, label, 200 + 340 * index, 0);
        button.index = index;
        button.type = type;
        // The "(selected)" label 40 below is the button's icon.
        button.icon = Label("Check", button.transform, "(selected)", 0, -40);
        return button;
    }
}
