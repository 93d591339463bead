// Stands in for the Unity engine: scenes loaded by name from the builders that the start registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    internal static string pending;
    private static Scene active;

    public static Scene GetActiveScene() => active;

    public static void LoadScene(string sceneName) => pending = sceneName;

    // All but the kept objects go, then the start's builder makes the scene, which wakes before it shows.
    internal static void Load()
    {
        foreach (GameObject root in GameObject.all.Where(o => o.transform.parent == null && !o.kept).ToList())
        {
            Object.Destroy(root);
        }
        active.name = pending;
        pending = null;
        scenes[active.name]();
        Application.Wake();
    }
}
