using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user's input as the host delivers it: taps on buttons, typing, sliders, taps and drags on
/// objects, waiting; and a print of what the screen shows.
/// </summary>
public static class Host
{
    /// <summary>The nth active object of that name (a clone matches its original's name), depth first.</summary>
    public static GameObject Find(string name, int nth = 1)
    {
        foreach (GameObject g in Active())
            if ((g.name == name || g.name == name + "(Clone)") && --nth == 0) return g;
        throw new KeyNotFoundException("Nothing active is named " + name);
    }

    public static List<GameObject> Active()
    {
        var found = new List<GameObject>();
        foreach (GameObject root in Engine.Roots) Walk(root, found);
        return found;
    }

    static void Walk(GameObject g, List<GameObject> found)
    {
        if (!g.activeInHierarchy) return;
        found.Add(g);
        foreach (Transform child in g.transform) Walk(child.gameObject, found);
    }

    public static void Tap(string name, int nth = 1)
    {
        Button button = Find(name, nth).GetComponent<Button>();
        if (button == null || !button.IsActive() || !button.interactable)
            Debug.Log(name + " can't be tapped");
        else
            Engine.Frame(button.onClick.Invoke);
    }

    public static void Type(string name, string text)
    {
        InputField field = Find(name).GetComponent<InputField>();
        Engine.Frame(() => field.text = text);
    }

    public static void Slide(string name, float value)
    {
        Slider slider = Find(name).GetComponent<Slider>();
        Engine.Frame(() => slider.value = value);
    }

    /// <summary>Press and release at a screen point on the object.</summary>
    public static void TapAt(string name, float x, float y)
    {
        GameObject target = Find(name);
        Engine.Frame(() => { Input.Press(new Vector3(x, y, 0)); Engine.SendMouse(target, "OnMouseDown"); });
        Engine.Frame(() => { Input.Release(); Engine.SendMouse(target, "OnMouseUp"); });
    }

    /// <summary>
    /// Press on the object (or at a given point), move by (dx, dy) over ten frames, release. A
    /// scroll view holding the object scrolls with the drag.
    /// </summary>
    public static void Drag(string name, float dx, float dy, Vector3? from = null)
    {
        GameObject target = Find(name);
        Vector3 start = from ?? target.transform.position;
        ScrollRect scroll = null;
        for (Transform t = target.transform; t != null && scroll == null; t = t.parent) scroll = t.GetComponent<ScrollRect>();
        Engine.Frame(() => { Input.Press(start); Engine.SendMouse(target, "OnMouseDown"); });
        for (int i = 1; i <= 10; i++)
        {
            Vector3 to = start + new Vector3(dx, dy, 0) * (i / 10f);
            Engine.Frame(() =>
            {
                Input.Move(to);
                Engine.SendMouse(target, "OnMouseDrag");
                if (scroll == null) return;
                scroll.content.localPosition = scroll.content.localPosition + new Vector3(dx / 10, 0, 0);
                scroll.onValueChanged.Invoke(new Vector2(scroll.content.localPosition.x, 0));
            });
        }
        Engine.Frame(() => { Input.Release(); Engine.SendMouse(target, "OnMouseUp"); });
    }

    public static void Wait(float seconds) => Engine.Advance(seconds);

    /// <summary>
    /// The active objects, indented by depth, with where they are and what they show: texts,
    /// fields, toggles, buttons that can't be tapped, row heights, padding and slides, props and
    /// particles.
    /// </summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        foreach (GameObject g in Active())
        {
            if (g.name == "Label" || Regex.IsMatch(g.name, @"^grid\d+$")) continue;
            int depth = 0;
            for (Transform t = g.transform.parent; t != null; t = t.parent) depth++;
            Vector3 p = g.transform.position;
            text.Append(new string(' ', 2 * depth)).Append(g.name).Append($" at ({p.x:0.#}, {p.y:0.#})");
            Text label = g.GetComponent<Text>() ?? (g.GetComponent<Button>() != null ? g.GetComponentInChildren<Text>() : null);
            if (label != null && label.text.Length > 0) text.Append(" \"").Append(label.text).Append('"');
            if (g.GetComponent<InputField>() is InputField field) text.Append(" field=\"").Append(field.text).Append('"');
            if (g.GetComponent<Slider>() is Slider slider) text.Append(" value=").Append(slider.value);
            if (g.GetComponent<PanelToggleButton>() is PanelToggleButton toggle) text.Append(toggle.status ? " [on]" : " [off]");
            if (g.GetComponent<Button>() is Button button && !button.interactable) text.Append(" [disabled]");
            if (g.GetComponent<LayoutElement>() is LayoutElement row) text.Append(" height=").Append(row.preferredHeight);
            if (g.transform is RectTransform rt && (rt.offsetMin.x != 0 || rt.offsetMin.y != 0 || rt.offsetMax.x != 0 || rt.offsetMax.y != 0))
                text.Append($" offsets={rt.offsetMin}..{rt.offsetMax}");
            if (g.GetComponent<Animator>() is Animator anim) text.Append($" {anim.stateName}@{anim.normalizedTime:0.##}");
            if (g.GetComponent<ParticleSystem>() is ParticleSystem ps) text.Append(ps.isPlaying ? " playing" : " stopped");
            text.AppendLine();
        }
        return text.ToString();
    }
}
