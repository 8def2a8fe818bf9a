using System;
using System.IO;
using System.Reflection;
using UnityEngine;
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
                        DropInstance(t);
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
            DropInstance(typeof(Singleton<T>));
            return Singleton<T>.Instance;
        }

        private static void DropInstance(Type singleton)
        {
            singleton.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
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
    }
}
