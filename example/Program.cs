// The start: does the engine player's part. It loads the scene named on the command line, then
// reads commands from standard input, one a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Load(args.Length > 0 ? args[0] : "coroutine");
        if (!Scenes.Controller)
        {
            Console.WriteLine("scenes: coroutine, slider, vanila");
            return;
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            try
            {
                Run(words[0], words.Length > 1 ? words[1].Trim() : null);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    static void Run(string name, string value)
    {
        if (name == "frames")
        {
            for (int i = int.Parse(value); i > 0; i--) Host.RunFrame();
        }
        else if (name == "show")
        {
            Show();
        }
        else if (value != null)
        {
            Type(name, value == "\"\"" ? "" : value);
        }
        else if (name != "")
        {
            if (Scenes.Controller.GetType().GetMethod(name) == null) Console.WriteLine("no button calls " + name);
            else Scenes.Controller.SendMessage(name);
        }
    }

    /// <summary>Types into the UI field of that name, or else sets the controller's field.</summary>
    static void Type(string name, string value)
    {
        var target = GameObject.Find(name);
        if (target && target.GetComponent<InputField>() is InputField input)
        {
            input.text = value;
        }
        else if (target && target.GetComponent<Slider>() is Slider slider)
        {
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        }
        else
        {
            var field = Scenes.Controller.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException(Scenes.Controller.GetType().Name, name);
            field.SetValue(Scenes.Controller, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
        }
    }

    static void Show()
    {
        foreach (var text in Host.SceneObjects.Select(o => o.GetComponent<Text>()).Where(t => t))
        {
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        }
        var graph = GameObject.Find("Graph");
        for (int i = 0; graph && i < graph.transform.childCount; i++)
        {
            var point = graph.transform.GetChild(i);
            Console.WriteLine("point " + point.position + " " + point.GetComponent<Image>().color);
        }
    }
}
