using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scenes as the example does: loads, types, clicks, runs frames, reads.</summary>
static class Play
{
    /// <summary>Loads a scene through SceneManager; any other name leaves an empty scene.</summary>
    public static MonoBehaviour Load(string scene)
    {
        Scenes.Load(scene);
        return Scenes.Controller;
    }

    /// <summary>Loads a scene and runs its first frame, whose Start shows the defaults.</summary>
    public static MonoBehaviour Start(string scene)
    {
        Load(scene);
        Frames(1);
        return Scenes.Controller;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.RunFrame();
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static string Text(string name) => Find<Text>(name).text;

    /// <summary>Types into an input field, or moves a slider.</summary>
    public static void Set(string name, string value)
    {
        if (Find<InputField>(name) is InputField input) input.text = value;
        else Find<Slider>(name).value = float.Parse(value);
    }

    /// <summary>A button's click: the engine logs what the method throws.</summary>
    public static void Click(string method) => Scenes.Controller.SendMessage(method);

    public static List<GameObject> Fish() => Host.SceneObjects.Where(o => o.name == "Fish(Clone)").ToList();

    public static List<Transform> Points()
    {
        var graph = GameObject.Find("Graph").transform;
        return Enumerable.Range(0, graph.childCount).Select(graph.GetChild).ToList();
    }

    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    /// <summary>What the scripts and the engine write to the console while it runs.</summary>
    public static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
