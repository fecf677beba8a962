// Stand-in for the host's part of the Unity player: it boots the scripts, loads MainMenu (the build's first scene),
// then the scene named by the first argument, and steps frames for the seconds named by the second argument.
// It prints each Debug.Log line, each scene it loads and each shown UI Text whose text changes: the stand-in's plain screen.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f;
        Host.TextChanged += text =>
        {
            if (text.gameObject.activeInHierarchy)
            {
                Console.WriteLine(text.name + ": " + text.text);
            }
        };
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene loaded: " + scene.name);
        Host.Boot(typeof(GameManager).Assembly);
        SceneManager.LoadScene("MainMenu");
        Host.Step(0.02f);
        if (args.Length > 0)
        {
            SceneManager.LoadScene(args[0]);
        }
        Host.Run(seconds, 0.02f);
        Console.WriteLine(Host.Exceptions.Count + " exceptions");
        return Host.Exceptions.Count == 0 ? 0 : 1;
    }
}
