/*
 * Drives a built Scene from typed commands. Start clears the PlayerLoop before building a fresh
 * Scene, Run advances it in fixed 1/60-second steps, and Execute routes each command to Click, Tap
 * or Look. Click and Look share Clickable, which decides whether a button takes input from its
 * active state, its interactable flag and its nearest Canvas. Tap instead checks the camera's
 * Physics2DRaycaster and whether the object projects onto the screen before it calls
 * OnPointerDown. Look gathers the scene's screens, gallery, sound, board and warning into one
 * report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part around the scene: steps the player loop and delivers a player's clicks and taps
/// the way Unity's event system would, and tells what the screen shows.
/// </summary>
public class Host
{
    /// <summary>
    /// Fixed step passed to every PlayerLoop.Step, so game time advances in 1/60-second units
    /// however long a real frame takes.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    public readonly Scene scene;

    Host(Scene scene)
    {
        this.scene = scene;
    }

    /// <summary>A fresh scene in this process: the previous one and every stand-in's state are cleared.</summary>
    public static Host Start()
    {
        PlayerLoop.Clear();
        return new Host(Scene.Build());
    }

    public void Run(float seconds)
    {
        // The step count is seconds / FrameTime rounded, but never below one: 0.5 gives 30 steps,
        // while 0.005 rounds to 0 and still runs one step, as zero or negative input does.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++) PlayerLoop.Step(FrameTime);
    }

    /// <summary>Runs one typed command other than wait and quit, and returns what it has to say.</summary>
    public string Execute(string line)
    {
        // Only the first space splits, so "tap base 3" gives command "tap" and argument "base 3";
        // a blank line yields an empty command and returns nothing.
        string[] parts = line.Trim().Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "click": return Click(arg);
            case "tap": return Tap(arg);
            case "focus":
                PlayerLoop.Focus(true);
                return "";
            case "look": return Look();
            case "": return "";
            default: return "unknown command: " + parts[0] + " (click NAME, tap NAME, wait SECONDS, focus, look, quit)";
        }
    }

    /// <summary>A button's onClick, when its object is active, it is interactable and its screen takes input.</summary>
    public string Click(string name)
    {
        // An unknown name and a button filtered out by Clickable end alike: the default pair has a
        // null Value, so both give the same message.
        Button button = Clickable().FirstOrDefault(b => b.Key == name).Value;
        if (button == null) return "the tap on " + name + " went nowhere";
        button.onClick.Invoke();
        return "";
    }

    public string Tap(string name)
    {
        // Disabling the camera's Physics2DRaycaster blocks every world tap; Camera.main finds the
        // camera by the MainCamera tag that Scene gives it.
        if (!Camera.main.GetComponent<Physics2DRaycaster>().enabled) return "the tap on " + name + " went nowhere";
        // "spawner" picks the spawner; otherwise every "base" is removed and the rest parsed, so
        // "base2", "base 2" and "2" all pick bases[2], while "base 9" with five bases falls to
        // null.
        IPointerDownHandler target = name == "spawner" ? scene.spawner
            : int.TryParse(name.Replace("base", "").Trim(), out int i) && i >= 0 && i < scene.bases.Length ? scene.bases[i] : null;
        if (target == null) return "no world object " + name + " (spawner, base 0-" + (scene.bases.Length - 1) + ")";
        Vector3 seen = Camera.main.WorldToScreenPoint(((Component)target).transform.position);
        // An object whose position projects outside the screen rectangle cannot be tapped.
        if (seen.x < 0 || seen.x > Screen.width || seen.y < 0 || seen.y > Screen.height) return "the tap on " + name + " went nowhere";
        PlayerLoop.Guard(() => target.OnPointerDown(new PointerEventData(EventSystem.current)));
        return "";
    }

    IEnumerable<KeyValuePair<string, Button>> Clickable()
    {
        foreach (var pair in scene.buttons.Concat(GalleryCells()))
        {
            Button b = pair.Value;
            Canvas canvas = null;
            // Walks from the button up through its parents and stops at the first Canvas found;
            // the top "Canvas" object carries none, so for a screen's buttons this is the screen's
            // own Canvas.
            for (Transform t = b.transform; t != null && canvas == null; t = t.parent) canvas = t.GetComponent<Canvas>();
            // Screens built with a disabled Canvas or GraphicRaycaster thus keep their buttons out
            // of both click and look.
            if (b.gameObject.activeInHierarchy && b.interactable && canvas != null && canvas.enabled && canvas.GetComponent<GraphicRaycaster>().enabled)
                yield return pair;
        }
    }

    IEnumerable<KeyValuePair<string, Button>> GalleryCells()
    {
        SliceList list = scene.ui.sliceScreen.sliceList;
        for (int i = 0; i < list.CellsCount; i++)
            yield return new KeyValuePair<string, Button>("gallery/slice" + i, list.GetCellViewsHolder(i).itemBt);
    }

    public string Look()
    {
        var s = new StringBuilder();
        s.AppendLine("state: " + Manager.Game.CurrentState()?.Name);
        foreach (var screen in scene.screens.Where(p => p.Value.GetComponent<Canvas>().enabled && p.Value.gameObject.activeInHierarchy))
        {
            // GetComponentsInTree also returns texts under inactive children, so only enabled
            // texts on active objects are kept, each printed as name="text".
            var texts = screen.Value.GetComponentsInTree<TextMeshProUGUI>().Where(t => t.enabled && t.gameObject.activeInHierarchy)
                .Select(t => t.name + "=\"" + t.text + "\"");
            s.AppendLine("screen " + screen.Key + ": " + string.Join(" ", texts));
        }
        SliceScreen gallery = scene.ui.sliceScreen;
        if (gallery.GetComponent<Canvas>().enabled)
            s.AppendLine("gallery: selected " + gallery.CurSelectID + ", thumb " + gallery.thumb.sprite?.name + (gallery.usedMark.enabled ? ", in use" : ""));
        if (scene.crossAds.gameObject.activeInHierarchy) s.AppendLine("screen crossAds: image " + scene.crossAds.adsImg.sprite?.texture?.width + "x" + scene.crossAds.adsImg.sprite?.texture?.height);
        AudioSource music = Manager.Sound.audioSourceMusic;
        s.AppendLine("music: " + (music.isPlaying ? music.isPaused ? "paused" : "playing" : "off") + ", sounds " + (Manager.Sound.MuteSound ? "off" : "on")
            + ", banner " + (GoogleMobileAds.Api.BannerView.Showing != null ? "shown" : "none"));
        s.AppendLine("buttons: " + string.Join(" ", Clickable().Select(p => p.Key)));
        // BuildMap places the map root at y = -18, so the board lines appear only once something
        // moves it above -1.
        if (scene.map.map.position.y > -1f)
        {
            s.AppendLine("board: " + string.Join(" ", scene.bases.Select(b => "base" + b.id + "=" + Slices(b.idFlag))));
            s.AppendLine("piece: " + Slices(scene.spawner.IdFlag) + " next: " + Slices(scene.spawner.NextIdFlag) + (Manager.Map.IsActiveRotate ? " (rotate armed)" : ""));
            RotateButton rotate = scene.ui.gamePlayScreen.rotateBt;
            GiftBar bar = scene.ui.gamePlayScreen.giftBar;
            // Values print with at most two decimals, 0.5 as "0.5" and 1 as "1"; the gift bar
            // value is its width over 558, so a width of 279 reads 0.5.
            s.AppendLine("rotate: " + rotate.RotateCount + " charges, progress " + rotate.getOneMoreProgressImg.fillAmount.ToString("0.##")
                + (rotate.IsGuideActive ? ", guide" : "") + (bar.gameObject.activeInHierarchy ? "; gift bar " + (bar.progressBar.GetComponent<RectTransform>().sizeDelta.x / 558f).ToString("0.##") : ""));
        }
        if (scene.warningShown) s.AppendLine("warning: " + scene.warning.warningMsg.text);
        return s.ToString().TrimEnd();
    }

    /// <summary>The filled slice positions of a 6-bit mask, e.g. [0,1,5].</summary>
    public static string Slices(int idFlag)
    {
        // Tests bits 0 to FULL_SLICES_SIZE - 1 only: 12 (binary 1100) gives [2,3], 0 gives [] and
        // any bit from 6 up is ignored.
        return "[" + string.Join(",", Enumerable.Range(0, Common.FULL_SLICES_SIZE).Where(i => (idFlag & (1 << i)) != 0)) + "]";
    }
}

public static class TreeExtensions
{
    /// <summary>
    /// Yields the root's own components first, then each child's subtree in child order, depth
    /// first; inactive children are visited too.
    /// </summary>
    public static IEnumerable<T> GetComponentsInTree<T>(this Component root)
    {
        foreach (T c in root.GetComponents<T>()) yield return c;
        for (int i = 0; i < root.transform.childCount; i++)
            foreach (T c in root.transform.GetChild(i).GetComponentsInTree<T>()) yield return c;
    }
}
