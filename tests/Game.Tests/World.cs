using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh game world for a test: the scene as the example builds it, on a new set of the game's
    /// singletons, with saves in a folder of this test run.
    /// </summary>
    public static class World
    {
        static World()
        {
            string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saves);
        }

        /// <summary>
        /// Builds the scene and runs its first second.
        /// </summary>
        public static void Start()
        {
            PlayerLoop.Reset();
            Type singleton = typeof(Singleton<>);
            foreach (Type type in singleton.Assembly.GetTypes())
            {
                for (Type t = type.BaseType; t != null; t = t.BaseType)
                {
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == singleton && !type.IsAbstract && !type.ContainsGenericParameters)
                    {
                        t.GetMethod("Drop").Invoke(null, null);
                    }
                }
            }
            Program.BuildScene();
            PlayerLoop.Run(1);
        }

        /// <summary>
        /// A new instance of the singleton T in place of the one before.
        /// </summary>
        public static T Fresh<T>() where T : Singleton<T>, new()
        {
            Singleton<T>.Drop();
            return Singleton<T>.Instance;
        }

        /// <summary>
        /// Starts a world and a new game in it.
        /// </summary>
        public static void NewGame()
        {
            Start();
            Click("EnterPanel/btnNew");
        }

        /// <summary>
        /// Clicks as the player does, then runs a second of frames.
        /// </summary>
        public static void Click(string path)
        {
            Assert.True(Program.Click(path), "could not click " + path);
            PlayerLoop.Run(1);
        }

        public static T Panel<T>(string name) where T : ProjBasePanelCtrl
        {
            return (T)PanelManager.Instance.GetPanel(name);
        }

        public static Transform Find(string panel, string name)
        {
            return PanelManager.Instance.GetPanel(panel).FindCached<Transform>(name);
        }

        /// <summary>
        /// Whether the panel's object of that name, or at that path, is there and active.
        /// </summary>
        public static bool Shown(string panel, string name)
        {
            Transform t = Find(panel, name) ?? PanelManager.Instance.GetPanel(panel).transform.Find(name);
            return t && t.gameObject.activeInHierarchy;
        }

        public static string Sprite(string panel, string name)
        {
            return Find(panel, name).GetComponent<Image>().sprite.name;
        }

        /// <summary>
        /// The text of the tip panel while it is open, else null.
        /// </summary>
        public static string Tip()
        {
            return Panel<TipPanelCtrl>("TipPanel").IsOpen ? Find("TipPanel", "txtTip").GetComponent<Text>().text : null;
        }

        /// <summary>
        /// What the action printed: sounds ("♪ clip") and the ad stand-in's line.
        /// </summary>
        public static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }
    }
}
