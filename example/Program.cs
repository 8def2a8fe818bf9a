// The host's part: builds what the first scene holds, then plays typed commands on the stand-in's
// player loop and prints the screen after each.
using System;
using System.Globalization;
using Main;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads `click Panel/object`, `wait seconds` and `gui label` lines until the end of the input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        BuildScene();
        PlayerLoop.Run(1);
        Console.WriteLine(PlayerLoop.DrawScreen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words.Length < 2)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "click")
            {
                if (!Click(words[1]))
                {
                    Console.WriteLine("(nothing to click there)");
                }
            }
            else if (words[0] == "wait")
            {
                PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else if (words[0] == "gui")
            {
                PlayerLoop.ClickGui(words[1]);
            }
            else
            {
                Console.WriteLine("commands: click <Panel>/<object>, wait <seconds>, gui <label>");
                continue;
            }
            PlayerLoop.Run(1);
            Console.WriteLine(PlayerLoop.DrawScreen());
        }
    }

    /// <summary>
    /// What the first scene holds: UIRoot with one child per layer, and Main with the start and the
    /// error console.
    /// </summary>
    public static void BuildScene()
    {
        GameObject uiRoot = new GameObject("UIRoot");
        uiRoot.tag = "UIRoot";
        foreach (string layer in Enum.GetNames(typeof(PanelLayer)))
        {
            new GameObject(layer).transform.SetParent(uiRoot.transform, false);
        }
        GameObject main = new GameObject("Main");
        main.AddComponent<ErrorListener>();
        main.AddComponent<GameMain>();
    }

    /// <summary>
    /// Clicks the button at "Panel/object" (an object name or path inside the panel); false when
    /// there is none or it can't be clicked.
    /// </summary>
    public static bool Click(string path)
    {
        string[] parts = path.Split('/', 2);
        Transform uiRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
        for (int i = 0; i < uiRoot.childCount; i++)
        {
            Transform panel = uiRoot.GetChild(i).Find(parts[0]);
            if (panel && parts.Length > 1)
            {
                Button button = FindButton(panel, parts[1]);
                return button && PlayerLoop.Click(button);
            }
        }
        return false;
    }

    private static Button FindButton(Transform panel, string path)
    {
        Transform target = panel.Find(path);
        if (target)
        {
            return target.GetComponent<Button>();
        }
        foreach (Button button in panel.GetComponentsInChildren<Button>(true))
        {
            if (button.name == path)
            {
                return button;
            }
        }
        return null;
    }
}
