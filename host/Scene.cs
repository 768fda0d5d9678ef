// Does Unity's part for the game's two scenes: builds the scene objects, sets Master's serialized
// fields from the content data file, and calls Awake and Start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// How many elements StartGame makes for each list field of scene objects; a list not named
    /// here gets 3, and 0 leaves it empty for other code to fill.
    /// </summary>
    static readonly Dictionary<string, int> listCounts = new Dictionary<string, int> {
        { "statusBars", 4 }, { "statNumText", 4 }, { "skillTexts", 6 }, { "tradeTexts", 6 }, { "houseButtons", 7 },
        { "houseDDs", 5 }, { "timeTexts", 10 }, { "moneyTexts", 10 }, { "permBusinessButts", 0 }, { "cardDeck", 0 }
    };
    static readonly string[] suits = { "hearts", "spades", "clubs", "diamonds" };
    /// <summary>
    /// Four suits times thirteen faces give 52 card sprites, named like "ace_of_hearts", which are
    /// all of cardDeck since its count above is 0.
    /// </summary>
    static readonly string[] faces = { "ace", "2", "3", "4", "5", "6", "7", "8", "9", "10", "jack", "queen", "king" };

    /// <summary>
    /// The Master component on the root object, set by StartGame.
    /// </summary>
    public Master master;
    /// <summary>Every object the scene was built with, found by name.</summary>
    public readonly List<GameObject> objects = new List<GameObject>();

    /// <summary>The splash scene: a Splash with its transparent logo, started.</summary>
    public static Splash StartSplash()
    {
        Splash splash = new GameObject("Splash").AddComponent<Splash>();
        splash.logo = new GameObject("logo");
        // The logo starts fully transparent before Splash's Start runs.
        splash.logo.AddComponent<CanvasGroup>().alpha = 0f;
        Call(splash, "Start");
        return splash;
    }

    /// <summary>The game scene; onMessage sees every game message as it appears.</summary>
    public static Scene StartGame(string contentPath, Action<string> onMessage)
    {
        // The game's texts are written for a US-English device, where "c2" shows dollars.
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo("en-US");
        Scene scene = new Scene();
        GameObject root = scene.Make("Master", null);
        scene.master = root.AddComponent<Master>();
        // A public instance field of a scene type gets a fresh object, a generic list of one gets
        // its listCounts elements named field[i], and any other field is left to the content file.
        foreach (FieldInfo field in typeof(Master).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            if (IsSceneType(type))
            {
                field.SetValue(scene.master, scene.MakeField(field.Name, type));
            }
            else if (type.IsGenericType && IsSceneType(type.GetGenericArguments()[0]))
            {
                // The list is read and added to, not replaced, so Master must already have created
                // it.
                IList list = (IList)field.GetValue(scene.master);
                int count = listCounts.ContainsKey(field.Name) ? listCounts[field.Name] : 3;
                for (int i = 0; i < count; i++)
                    list.Add(scene.MakeField(field.Name + "[" + i + "]", type.GetGenericArguments()[0]));
            }
        }
        // The order here fixes the index that the select and show commands use, e.g. index 2 is
        // $25.
        foreach (string chip in new[] { "$1", "$5", "$25", "$100", "$500", "$1k", "$5k", "$10k", "$50k", "$100k", "$500k", "$1m" })
            scene.master.chipValue.options.Add(new Dropdown.OptionData(chip));
        foreach (string plan in new[] { "$500+, 10 days", "$2,000+, 25 days", "$10,000+, 50 days", "$25,000+, 100 days" })
            scene.master.codOptions.options.Add(new Dropdown.OptionData(plan));
        // Only tutObjs[0] is left as made; every later tutorial object starts hidden.
        for (int i = 1; i < scene.master.tutObjs.Count; i++)
            scene.master.tutObjs[i].SetActive(false);
        EventSystem.current = scene.Make("EventSystem", null).AddComponent<EventSystem>();
        GameObject table = scene.Make("rouletteTable", null);
        // The table's 49 cells are named "0" to "48", each with an Image, so a Master method
        // taking an Image can be given one by name.
        for (int i = 0; i < 49; i++)
            scene.Make(i.ToString(), table.transform).AddComponent<Image>();
        foreach (string suit in suits)
        {
            foreach (string face in faces)
                scene.master.cardDeck.Add(new Sprite { name = face + "_of_" + suit });
        }

        // Content is loaded before FillNulls, so defaults fill only what the file leaves null.
        LoadContent(scene.master, contentPath);
        FillNulls(scene.master);
        // The hook is set before Awake and Start so messages shown while starting reach onMessage
        // too.
        scene.master.messageText.changed = onMessage;
        // Awake is called before Start, as in Unity.
        Call(scene.master, "Awake");
        Call(scene.master, "Start");
        return scene;
    }

    public GameObject Find(string name)
    {
        // The first live object of that name in creation order; only objects made through Make are
        // listed, not clones made by Instantiate.
        return objects.Find(o => o.name == name && !o.isDestroyed);
    }

    GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        objects.Add(go);
        return go;
    }

    static bool IsSceneType(Type type)
    {
        // Sprite is not a Component, so it is named on its own.
        return type == typeof(GameObject) || type == typeof(Sprite) || typeof(Component).IsAssignableFrom(type);
    }

    /// <summary>A blank object named after the field, under a panel of its own.</summary>
    object MakeField(string name, Type type)
    {
        // A Sprite field gets no scene object, only a Sprite carrying the field's name.
        if (type == typeof(Sprite)) return new Sprite { name = name };
        // Each field's object sits alone under its own panel, e.g. "houseButtons[2]" under
        // "houseButtons[2] panel", the parent that Commands.Buttons scans.
        GameObject go = Make(name, Make(name + " panel", null).transform);
        if (type == typeof(SFX))
        {
            SFX sfx = go.AddComponent<SFX>();
            go.AddComponent<AudioSource>();
            // An SFX gets an AudioSource and eight named clips in its SFXList.
            for (int i = 0; i < 8; i++)
                sfx.SFXList.Add(new AudioClip { name = "clip " + i });
            return sfx;
        }
        if (type != typeof(GameObject))
            return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
        if (name.EndsWith("ButtonPrefab"))
        {
            go.AddComponent<Button>();
            // The label is the name without its ButtonPrefab suffix, first letter raised:
            // "buyButtonPrefab" (15 chars) takes Substring(1, 15 - 12 - 1) = "uy", giving "Buy".
            string label = char.ToUpper(name[0]) + name.Substring(1, name.Length - "ButtonPrefab".Length - 1);
            Make("label", go.transform).AddComponent<Text>().text = label;
        }
        else if (name == "casinoChip" || name == "cardBlank")
        {
            // These two get an Image, which their clones then carry.
            go.AddComponent<Image>();
        }
        else if (name != "music" && name != "tutObjs[0]" && !name.Contains("Button"))
        {
            // Other plain GameObject fields start inactive; music, tutObjs[0] and any name
            // containing "Button" stay active.
            go.SetActive(false);
        }
        return go;
    }

    /// <summary>Sets each of Master's fields named in the content file from its value there.</summary>
    static void LoadContent(Master master, string contentPath)
    {
        // Each top-level key must be the exact name of a public Master field.
        JsonData content = JsonMapper.ToObject(File.ReadAllText(contentPath));
        foreach (string key in content.Keys)
        {
            FieldInfo field = typeof(Master).GetField(key);
            // Primitive fields are converted from the value's text with the invariant culture; any
            // other field type is mapped by LitJson.
            object value = field.FieldType.IsPrimitive
                ? Convert.ChangeType(content[key].ToString(), field.FieldType, CultureInfo.InvariantCulture)
                : JsonMapper.ToObject(content[key].ToJson(), field.FieldType);
            field.SetValue(master, value);
        }
    }

    /// <summary>As Unity's loader does, a missing serialized string becomes "" and a missing [Serializable] object a new one.</summary>
    static void FillNulls(object owner)
    {
        // Recurses through public instance fields: a null string becomes empty, serialized list
        // elements are filled while null ones stay null, and a null serialized object is created
        // and then filled.
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            object value = field.GetValue(owner);
            if (type == typeof(string))
            {
                if (value == null) field.SetValue(owner, string.Empty);
            }
            else if (value is IList)
            {
                foreach (object element in (IList)value)
                {
                    if (element != null && IsSerialized(element.GetType())) FillNulls(element);
                }
            }
            else if (IsSerialized(type))
            {
                if (value == null)
                {
                    value = Activator.CreateInstance(type);
                    field.SetValue(owner, value);
                }
                FillNulls(value);
            }
        }
    }

    static bool IsSerialized(Type type)
    {
        // Collections are excluded because List<T> is itself marked Serializable; lists are walked
        // element by element instead of being created.
        return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(type);
    }

    static void Call(object target, string method)
    {
        // Public or non-public methods are found, since Awake and Start may be private; the method
        // is invoked with no arguments.
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, null);
    }
}
