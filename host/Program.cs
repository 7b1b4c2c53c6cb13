using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's host part: builds the scenes, runs frames, feeds input and prints the screen.
/// Commands come one a line on standard input.
/// </summary>
public static class Game
{
    public static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
    }

    /// <summary>
    /// Starts the engine afresh at scene 0, with the cube skin prefabs registered.
    /// </summary>
    public static void Boot()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineLoop.Reset();
        EngineLoop.Scenes.Add(new KeyValuePair<string, Action>("MainMenu", MenuScene.Build));
        EngineLoop.Scenes.Add(new KeyValuePair<string, Action>("Game", GameScene.Build));
        GameObject skins = new GameObject("SkinPrefabs");
        skins.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(skins);
        for (int i = 1; i <= 6; i++)
        {
            GameObject skin = SceneKit.Obj("Skin_" + i, skins.transform);
            EngineLoop.RegisterPrefab(Constants.Resourses_CubeSkinsPath + skin.name, skin);
        }
        EngineLoop.LoadScene(0);
        EngineLoop.Frame();
    }

    /// <summary>
    /// Runs one command and returns what it prints.
    /// </summary>
    public static string Run(string _command)
    {
        string[] words = _command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        string argument = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                return string.Empty;
            case "press":
                EngineLoop.KeyDown(KeyCode.Space);
                return string.Empty;
            case "release":
                EngineLoop.KeyUp(KeyCode.Space);
                return string.Empty;
            case "show":
                return Screen();
        }
        GameObject target = argument == null ? null : Find(argument);
        if (target == null)
        {
            return "No active object " + argument + "\n";
        }
        switch (words[0])
        {
            case "click":
                return Click(target);
            case "type":
                target.GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty;
                return string.Empty;
            case "slide":
                target.GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                return string.Empty;
            case "drag":
                Drag(target, float.Parse(words[2], CultureInfo.InvariantCulture));
                return string.Empty;
        }
        return "Unknown command " + words[0] + "\n";
    }

    public static void Wait(float _seconds)
    {
        for (int frame = 0; frame < Math.Round(_seconds * 60); frame++)
        {
            EngineLoop.Frame();
        }
    }

    /// <summary>
    /// The active object named so, or whose path ends so (as Skin_2/BuyButton).
    /// </summary>
    public static GameObject Find(string _path)
    {
        string[] names = _path.Split('/');
        foreach (GameObject go in All(EngineLoop.Roots))
        {
            Transform current = go.transform;
            int index = names.Length - 1;
            if (current.name != names[index])
            {
                continue;
            }
            for (current = current.parent; current != null && index > 0; current = current.parent)
            {
                if (current.name == names[index - 1])
                {
                    index--;
                }
            }
            if (index == 0)
            {
                return go;
            }
        }
        return null;
    }

    private static IEnumerable<GameObject> All(IEnumerable<GameObject> _roots)
    {
        foreach (GameObject go in _roots.Where(go => go.activeInHierarchy))
        {
            yield return go;
            foreach (GameObject child in All(go.transform.Cast<Transform>().Select(t => t.gameObject)))
            {
                yield return child;
            }
        }
    }

    /// <summary>
    /// A click reaches the Button or Toggle only where it and every CanvasGroup above it take
    /// input.
    /// </summary>
    private static string Click(GameObject _target)
    {
        Selectable selectable = _target.GetComponent<Selectable>();
        bool blocked = selectable == null || !selectable.interactable;
        for (Transform t = _target.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            blocked |= group != null && (!group.interactable || !group.blocksRaycasts);
        }
        if (blocked)
        {
            return _target.name + " takes no click\n";
        }
        if (selectable is Toggle toggle)
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            ((Button)selectable).onClick.Invoke();
        }
        return string.Empty;
    }

    /// <summary>
    /// Pointer down on the scroll view, its content moved, pointer up: the view's pointer events
    /// go to its ScrollRectController, as its EventTrigger would send them.
    /// </summary>
    private static void Drag(GameObject _view, float _dx)
    {
        ScrollRectController controller = _view.GetComponent<ScrollRectController>();
        controller?.ScrollRectPointer(false);
        RectTransform content = _view.GetComponent<ScrollRect>().content;
        content.localPosition += new Vector3(_dx, 0, 0);
        controller?.ScrollRectPointer(true);
    }

    /// <summary>
    /// Every active object as an indented tree, with its world position, its text and its
    /// materials' colours.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject root in EngineLoop.Roots.Where(go => go.activeSelf))
        {
            Print(root, 0, screen);
        }
        return screen.ToString();
    }

    private static void Print(GameObject _go, int _depth, StringBuilder _screen)
    {
        _screen.Append(new string(' ', _depth * 2)).Append(_go.name).Append(' ').Append(_go.transform.position);
        Text text = _go.GetComponent<Text>();
        InputField input = _go.GetComponent<InputField>();
        Toggle toggle = _go.GetComponent<Toggle>();
        Slider slider = _go.GetComponent<Slider>();
        Renderer renderer = _go.GetComponent<Renderer>();
        if (text != null)
        {
            _screen.Append(" \"").Append(text.text).Append('"');
        }
        if (input != null)
        {
            _screen.Append(" [").Append(input.text).Append(']');
        }
        if (toggle != null)
        {
            _screen.Append(toggle.isOn ? " (on)" : " (off)");
        }
        if (slider != null)
        {
            _screen.Append(" = ").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        }
        if (renderer != null)
        {
            foreach (Material material in renderer.sharedMaterials)
            {
                _screen.AppendFormat(CultureInfo.InvariantCulture, " ({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", material.color.r, material.color.g, material.color.b, material.color.a);
            }
        }
        _screen.Append('\n');
        foreach (Transform child in _go.transform)
        {
            if (child.gameObject.activeSelf)
            {
                Print(child.gameObject, _depth + 1, _screen);
            }
        }
    }
}
