using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Marks a method that builds a scene of the game's build: its objects, made from the project's
    /// classes with their serialized fields set as the scene would set them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SceneAttribute : Attribute
    {
        public SceneAttribute(string name, int buildIndex)
        {
            this.Name = name;
            this.BuildIndex = buildIndex;
        }

        public string Name { get; }

        public int BuildIndex { get; }
    }

    /// <summary>
    /// The build's scenes: every static method marked [Scene] in this program.
    /// </summary>
    public static class Scenes
    {
        public static void RegisterAll()
        {
            foreach (Type type in typeof(Scenes).Assembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    SceneAttribute scene = method.GetCustomAttribute<SceneAttribute>();
                    if (scene != null)
                    {
                        Action build = (Action)method.CreateDelegate(typeof(Action));
                        StandInPlayer.RegisterScene(scene.Name, scene.BuildIndex, build);
                    }
                }
            }
        }
    }
}
