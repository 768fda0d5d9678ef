// The host's commands, one a line: they do what a player does through the scene's buttons, fields
// and dropdowns, and let game time pass.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class Commands
{
    /// <summary>
    /// The scene whose Master every command reads and drives; its object list is also searched by
    /// name for Image arguments.
    /// </summary>
    readonly Scene scene;
    readonly TextWriter output;

    public Commands(Scene scene, TextWriter output)
    {
        this.scene = scene;
        this.output = output;
    }

    /// <summary>Runs one command line; false once it is quit.</summary>
    public bool Execute(string line)
    {
        // Empty entries are dropped, so extra spaces change nothing; a blank line does nothing and
        // prints no status line.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // Everything after the second word, rejoined with single spaces; only type uses it, so
        // "type f a  b" sets "a b".
        string rest = words.Length > 2 ? string.Join(" ", words.Skip(2)) : string.Empty;
        switch (words[0])
        {
            case "quit":
                PlayerPrefs.Save();
                return false;
            case "wait":
                // Parsed with the invariant culture, so "1.5" is one and a half seconds on any
                // device; every coroutine step and invoke due in that span runs before the status
                // line.
                Engine.Advance(double.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "buttons":
                List<Button> buttons = Buttons(words[1]);
                for (int i = 0; i < buttons.Count; i++)
                    output.WriteLine(i + ": " + Label(buttons[i]) + (buttons[i].interactable ? string.Empty : " (locked)"));
                break;
            case "click":
                // With an index, the button at that place among the field's panel buttons; without
                // one, the field itself as a Button.
                Click(words.Length > 2 ? Buttons(words[1])[int.Parse(words[2])] : AsButton(Field(words[1])));
                break;
            case "type":
                ((InputField)Field(words[1])).text = rest;
                break;
            case "select":
                ((Dropdown)Field(words[1])).value = int.Parse(words[2]);
                break;
            case "show":
                Show(Field(words[1]));
                break;
            default:
                // Any other first word is taken as a public Master method name, the rest of the
                // words as its arguments.
                CallMaster(words[0], words.Skip(1).ToArray());
                break;
        }
        // Every command but quit ends with the cash and day-time texts as a status line, even one
        // that only printed.
        output.WriteLine(scene.master.cashText.text + " | " + scene.master.dayTimeText.text);
        return true;
    }

    /// <summary>The live buttons on the panel of a board field, in creation order.</summary>
    public List<Button> Buttons(string field)
    {
        List<Button> buttons = new List<Button>();
        // The panel is the parent of the field's transform, so the field must hold a Component; a
        // GameObject field fails this cast.
        foreach (Transform child in ((Component)Field(field)).transform.parent)
        {
            Button button = child.gameObject.GetComponentInChildren<Button>();
            // Keeps only children whose own object carries the Button, skipping children that hold
            // a Button deeper down.
            if (button != null && button.gameObject == child.gameObject) buttons.Add(button);
        }
        return buttons;
    }

    /// <summary>A master field by name; a list element is written name[index].</summary>
    public object Field(string name)
    {
        // For "houseButtons[2]" group 1 is houseButtons and group 2 is 2; a plain name leaves
        // group 2 unmatched.
        Match match = Regex.Match(name, @"^(\w+)(?:\[(\d+)\])?$");
        object value = typeof(Master).GetField(match.Groups[1].Value, BindingFlags.Public | BindingFlags.Instance).GetValue(scene.master);
        // An indexed name needs a field that is an IList; an index past its end throws.
        return match.Groups[2].Success ? ((IList)value)[int.Parse(match.Groups[2].Value)] : value;
    }

    public static string Label(Button button)
    {
        Text label = button.GetComponentInChildren<Text>();
        return label != null ? label.text : button.name;
    }

    static Button AsButton(object field)
    {
        // A Button field is used as is; a GameObject field gives its Button through GetComponent.
        return field as Button ?? ((GameObject)field).GetComponent<Button>();
    }

    /// <summary>Clicks as a player can: only a live, interactable button.</summary>
    public void Click(Button button)
    {
        // activeInHierarchy also checks the parent panels, so a button under a hidden panel can't
        // be clicked; a refused click is reported, not thrown.
        if (button.interactable && button.gameObject.activeInHierarchy) button.onClick.Invoke();
        else output.WriteLine("(" + Label(button) + " can't be clicked now)");
    }

    void Show(object field)
    {
        Dropdown dropdown = field as Dropdown;
        if (dropdown == null)
        {
            // Anything that is not a Dropdown must be a Text, else the cast throws.
            output.WriteLine(((Text)field).text);
            return;
        }
        for (int i = 0; i < dropdown.options.Count; i++)
            output.WriteLine((i == dropdown.value ? "* " : "  ") + i + ": " + dropdown.options[i].text);
    }

    /// <summary>Calls Master's public method of that name, as a scene button does.</summary>
    void CallMaster(string name, string[] args)
    {
        // Matches by name and argument count only; among several such overloads the first one
        // GetMethods returns is used, and finding none throws.
        MethodInfo method = typeof(Master).GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == name && m.GetParameters().Length == args.Length);
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            // An Image parameter names a scene object, such as the roulette cell "17"; other
            // arguments are converted from text with the invariant culture.
            values[i] = type == typeof(Image)
                ? scene.Find(args[i]).GetComponent<Image>()
                : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
        }
        try
        {
            method.Invoke(scene.master, values);
        }
        catch (TargetInvocationException e)
        {
            // Rethrows the game's own exception instead of reflection's wrapper, keeping its stack
            // trace.
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}
