// The host's typed commands: scene, frames, call, type, key, keys, mouse, click, hold, release, show, prefs, pref, login, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one typed line at a time against the loaded scenes and writes any report to the given
/// writer.
/// </summary>
public class Commands
{
    readonly TextWriter output;
    public bool Quit { get { return Engine.QuitRequested; } }

    public Commands(TextWriter output) { this.output = output; }

    /// <summary>
    /// Splits on whitespace, with double quotes grouping words and then dropped: `type Name "a b"`
    /// gives ["type", "Name", "a b"]. An unclosed quote runs to the end of the line.
    /// </summary>
    public static List<string> Split(string line)
    {
        List<string> parts = new List<string>();
        StringBuilder current = null;
        bool quoted = false;
        foreach (char ch in line)
        {
            // Starting a part on a quote makes `""` an empty argument instead of no argument.
            if (ch == '"') { quoted = !quoted; current = current ?? new StringBuilder(); continue; }
            if (char.IsWhiteSpace(ch) && !quoted) { if (current != null) parts.Add(current.ToString()); current = null; continue; }
            (current = current ?? new StringBuilder()).Append(ch);
        }
        if (current != null) parts.Add(current.ToString());
        return parts;
    }

    /// <summary>
    /// Blank and `#` lines return before the end-of-frame step. A missing argument throws out of
    /// p[1], so that frame does not end either.
    /// </summary>
    public void Run(string line)
    {
        List<string> p = Split(line.Trim());
        if (p.Count == 0 || p[0].StartsWith("#")) return;
        // Unquoted words are rejoined with single spaces, so runs of spaces in a scene name
        // collapse.
        string rest = string.Join(" ", p.Skip(1));
        switch (p[0])
        {
            case "scene":
                // A whole number is taken as a build index, so a scene whose name is a number can
                // only be reached by its index.
                if (int.TryParse(rest, out int index)) SceneManager.LoadScene(index); else SceneManager.LoadScene(rest);
                break;
            case "frames": Engine.RunFrames(int.Parse(p[1])); break;
            case "call": Call(p[1], p[2], p.Skip(3).ToArray()); break;
            case "type": Find(p[1]).GetComponent<InputField>().SubmitText(string.Join(" ", p.Skip(2))); break;
            case "key": Input.PressKey(p[1]); break;
            case "keys": foreach (string k in p.Skip(1)) Input.PressKey(k); break;
            case "mouse": Input.SetMousePosition(new Vector3(F(p[1]), F(p[2]), 0f)); break;
            case "click": Input.SetMousePosition(new Vector3(F(p[1]), F(p[2]), 0f)); Input.PressMouse(0); break;
            case "hold": Input.SetMousePosition(new Vector3(F(p[1]), F(p[2]), 0f)); Input.HoldMouse(0, true); break;
            case "release": Input.HoldMouse(0, false); break;
            case "show": Show(); break;
            case "prefs":
                // Ordinal order keeps the listing identical under any culture.
                foreach (KeyValuePair<string, string> pair in PlayerPrefs.All().OrderBy(x => x.Key, StringComparer.Ordinal)) output.WriteLine(pair.Key + " = " + pair.Value);
                break;
            case "pref":
                // The sign-in state is left only by a real sign-in (`login`), never set by hand.
                if (p[1] == "AccountState") { output.WriteLine("AccountState is set by login"); break; }
                string value = string.Join(" ", p.Skip(2));
                // The order decides the stored type: "3" becomes an int, "3.5" a float, anything
                // else a string.
                if (int.TryParse(value, out int i)) PlayerPrefs.SetInt(p[1], i);
                else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(p[1], f);
                else PlayerPrefs.SetString(p[1], value);
                break;
            case "login": GameHost.Login(p[1], p[2], output); break;
            case "quit": Application.Quit(); break;
            default: output.WriteLine("unknown command: " + p[0]); break;
        }
        // Every command that did not throw, unknown ones included, closes the frame.
        Engine.EndOfFrame();
    }

    /// <summary>
    /// Invariant culture, so "1.5" reads the same whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// GameObject.Find sees only active objects; this throws rather than returning null.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object named " + name);
        return go;
    }

    /// <summary>What a button or an event trigger does: calls a public method on a component of the object.</summary>
    public object Call(string objectName, string method, string[] args)
    {
        GameObject go = Find(objectName);
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
            object result;
            try { result = m.Invoke(mb, values); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            // An IEnumerator result runs as a coroutine on the same component.
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
            return result;
        }
        throw new ArgumentException("no public method " + method + " with " + args.Length + " arguments on " + objectName);
    }

    /// <summary>
    /// Enums parse ignoring case; everything else falls back to an invariant-culture ChangeType.
    /// </summary>
    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(bool)) return bool.Parse(s);
        // A result callback: the argument names the object whose Text shows the result.
        if (t == typeof(Action<string>)) { Text shown = Find(s).GetComponent<Text>(); return (Action<string>)(result => shown.text = result); }
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    public void Show()
    {
        foreach (Scene scene in Enumerable.Range(0, SceneManager.sceneCount).Select(SceneManager.GetSceneAt))
        {
            output.WriteLine("[scene " + scene.name + "]");
            foreach (GameObject root in scene.GetRootGameObjects()) Show(root.transform, 1);
        }
        // Objects kept across loads sit in a scene of this name, which the scene list above does
        // not include.
        GameObject[] kept = Engine.RootObjects().Where(g => g.scene.name == "DontDestroyOnLoad").ToArray();
        if (kept.Length > 0) output.WriteLine("[DontDestroyOnLoad]");
        foreach (GameObject root in kept) Show(root.transform, 1);
    }

    void Show(Transform t, int depth)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf) return;
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        // UI objects (RectTransform) print no position, rotation or scale.
        if (!(t is RectTransform)) line.Append(" pos=").Append(t.position);
        // eulerAngles wraps into [0, 360), so a near-zero tilt can read 359.99; both ends count as
        // unrotated.
        if (!(t is RectTransform) && Mathf.Abs(t.eulerAngles.z) > 0.01f && Mathf.Abs(t.eulerAngles.z - 360f) > 0.01f) line.Append(" rot=").Append(t.eulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture));
        if (!(t is RectTransform) && t.localScale != Vector3.one) line.Append(" scale=").Append(t.localScale.x.ToString("0.##", CultureInfo.InvariantCulture));
        foreach (Component c in t.GetComponents<Component>())
        {
            switch (c)
            {
                case InputField input: line.Append(" input=\"").Append(input.text).Append('"'); break;
                // Newlines are escaped so each object stays on one output line.
                case Text text: if (text.enabled) line.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"'); break;
                // overrideSprite is reported ahead of sprite.
                case Image image: if (image.enabled) line.Append(" image=").Append(image.overrideSprite != null ? image.overrideSprite.name : image.sprite != null ? image.sprite.name : "none"); break;
                case SpriteRenderer sr: if (sr.enabled && sr.sprite != null) line.Append(" sprite=").Append(sr.sprite.name); break;
                case Slider slider: line.Append(" slider=").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
            }
        }
        output.WriteLine(line.ToString());
        // Children print in hierarchy order, two spaces deeper per level.
        foreach (Transform child in t) Show(child, depth + 1);
    }
}
