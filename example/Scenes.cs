// The three simulation scenes, built in code as their scene files would build them, whenever
// SceneManager loads one. UI objects are named after the controller's fields they are joined to.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static Scenes()
    {
        SceneManager.sceneLoaded += (scene, mode) => Controller = Build(scene.name);
    }

    /// <summary>The loaded scene's main script (null for a scene that is not one of these).</summary>
    public static MonoBehaviour Controller { get; private set; }

    /// <summary>Loads "coroutine", "slider" or "vanila" through SceneManager.</summary>
    public static void Load(string name) => SceneManager.LoadScene(name);

    static MonoBehaviour Build(string name)
    {
        switch (name)
        {
            case "coroutine":
                return Join<PlayButton_Coroutine>("PlayController_Coroutine", ("fishPrefab", Fish()),
                    ("Point", Host.Prefab("Point", typeof(RectTransform), typeof(Image))));
            case "slider":
                return Join<PlayButton>("PlayController", ("fishPrefab", Fish(typeof(BoidController))));
            case "vanila":
                return Join<Vanila_Boid>("Vanila_Boid", ("fishPrefab", Fish()), ("ActuallyNumFish", 100), ("tankSize", 2.5f),
                    ("Radius", 1f), ("Speed", 0.03f), ("Noise", 0.1f), ("ScaleDefalutValue", 3));
            default:
                return null;
        }
    }

    /// <summary>The fish prefab: two children, the second scaled with the field.</summary>
    static GameObject Fish(params Type[] components)
    {
        var fish = Host.Prefab("Fish", components);
        Host.Prefab("Body").transform.SetParent(fish.transform);
        Host.Prefab("Sprite").transform.SetParent(fish.transform);
        return fish;
    }

    /// <summary>
    /// Adds the controller to a new object, joins each serialized component field to a new object
    /// named after it and sets the given fields, then wakes it.
    /// </summary>
    static T Join<T>(string name, params (string field, object value)[] values) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var controller = go.AddComponent<T>();
        foreach (var field in typeof(T).GetFields(Fields))
        {
            if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && typeof(Component).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(controller, new GameObject(field.Name, typeof(RectTransform), field.FieldType).GetComponent(field.FieldType));
            }
        }
        foreach (var (field, value) in values)
        {
            typeof(T).GetField(field, Fields).SetValue(controller, value);
        }
        go.SetActive(true);
        return controller;
    }
}
