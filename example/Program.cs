/*
 * Turns each typed line into engine actions: running frames, holding keys across frames, calling a
 * shown button's click or hover sound, setting the first live slider, and printing objects. Main
 * fixes the culture, then Start queues a scene and runs a frame so the load happens. Command
 * chooses the action by the first word, and catches any failure so the read loop goes on. Show and
 * Format print a component's public fields and properties through reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the host's part of the engine. It loads the menu scene, then runs frames of
/// 0.02 s from one typed command a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    private const string sHelp = "Commands: wait N | press KEY... | hold KEY... N | click NAME | hover NAME | slider VALUE | show NAME | scene";

    public static void Main()
    {
        // The invariant culture makes numbers parse and print with a dot, whatever the machine's
        // settings.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(0);
        Console.WriteLine("Menu scene loaded. " + sHelp);
        string sLine;
        while (!Engine.bQuit && (sLine = Console.ReadLine()) != null)
        {
            Command(sLine);
        }
    }

    // Registers the two scenes, loads one and runs its first frame.
    public static void Start(int iScene)
    {
        Engine.Scenes = new Action[] { CS_Scenes.Menu, CS_Scenes.Game };
        // Cleared so that a quit from an earlier run does not end this one.
        Engine.bQuit = false;
        SceneManager.LoadScene(iScene);
        // LoadScene only stores the index; this frame builds the scene at its start, then sends
        // the first Start and Update messages.
        Engine.Frame();
    }

    public static void Command(string sLine)
    {
        // A blank line gives no words, so FirstOrDefault returns null and nothing happens.
        string[] Words = sLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The rest of the line, re-joined with single spaces, so "click Main Menu" finds the
        // object named "Main Menu".
        string sName = string.Join(" ", Words.Skip(1));
        try
        {
            switch (Words.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    Run(int.Parse(Words[1]));
                    break;
                case "press":
                    // A one-frame hold: GetKeyDown is true in that frame, and GetKeyUp in the
                    // frame after.
                    Hold(Words.Skip(1), 1);
                    break;
                case "hold":
                    // The last word is the frame count and the words before it are keys; "hold A W
                    // 10" holds A and W for 10 frames.
                    Hold(Words.Skip(1).SkipLast(1), int.Parse(Words.Last()));
                    break;
                case "click":
                    Shown(sName).GetComponent<Button>().onClick();
                    break;
                case "hover":
                    Shown(sName).GetComponent<CS_BoopMouseOver>().PlaySound();
                    break;
                case "slider":
                    // Takes the first live object that has a Slider; if there is none, First
                    // throws and the error is printed.
                    Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Slider>()).First(s => s != null).value = float.Parse(Words[1], CultureInfo.InvariantCulture);
                    break;
                case "show":
                    // Ordering by a bool puts live objects first, so a live object wins over a
                    // not-live one with the same name.
                    Show(Engine.Objects.OrderBy(g => !g.activeInHierarchy).First(g => g.name == sName));
                    break;
                case "scene":
                    foreach (GameObject Go in Engine.Objects)
                    {
                        int iDepth = 0;
                        for (Transform Parent = Go.transform.parent; Parent != null; Parent = Parent.parent)
                        {
                            iDepth++;
                        }
                        // Each ancestor adds two spaces of indent.
                        Console.WriteLine(new string(' ', 2 * iDepth) + Go.name + (Go.activeInHierarchy ? "" : " (not live)"));
                    }
                    break;
                default:
                    Console.WriteLine(sHelp);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Cannot do '" + sLine + "': " + e.Message);
        }
    }

    private static void Run(int iFrames)
    {
        // Stops early once the game has quit.
        for (int i = 0; i < iFrames && !Engine.bQuit; i++)
        {
            Engine.Frame();
        }
    }

    private static void Hold(IEnumerable<string> Keys, int iFrames)
    {
        // Names match case-insensitively; an unknown name throws before any key is set, so no key
        // is left held.
        KeyCode[] Codes = Keys.Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();
        Array.ForEach(Codes, k => Engine.SetKey(k, true));
        Run(iFrames);
        Array.ForEach(Codes, k => Engine.SetKey(k, false));
    }

    // Only a UI button that is shown can be clicked or pointed at.
    private static GameObject Shown(string sName) => Engine.Objects.First(g => g.name == sName && g.activeInHierarchy);

    private static void Show(GameObject Go)
    {
        Console.WriteLine(Go.name + ": " + (Go.activeInHierarchy ? "live" : "not live") + " at " + Go.transform.position + " turned " + Go.transform.rotation.eulerAngles);
        foreach (Component Part in Go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            IEnumerable<MemberInfo> Members = Part.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => (m is FieldInfo || m is PropertyInfo) && m.DeclaringType.IsSubclassOf(typeof(Component)));
            Console.WriteLine("  " + Part.GetType().Name + string.Concat(Members.Select(m => " " + m.Name + "=" + Format(m is FieldInfo f ? f.GetValue(Part) : ((PropertyInfo)m).GetValue(Part)))));
        }
    }

    private static string Format(object Value)
    {
        if (Value is UnityEngine.Object Thing)
        {
            // Components print their object's name; any other Object is cast to GameObject.
            return !Thing ? "null" : Thing is Component Part ? Part.gameObject.name : ((GameObject)Thing).name;
        }
        // A string is enumerable too, so it is kept out here to print whole, in quotes.
        if (Value is IEnumerable Values && !(Value is string))
        {
            return "[" + string.Join(", ", Values.Cast<object>().Select(Format)) + "]";
        }
        return Value == null ? "null" : Value is string ? "\"" + Value + "\"" : Convert.ToString(Value, CultureInfo.InvariantCulture);
    }
}
