using System;
using System.Globalization;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: does the engine's part. Loads scene 0, runs frames and reads one command a line on
/// standard input; --editor runs as in the Unity editor. PlayerPrefs are kept in PlayerPrefs.json.
/// </summary>
public static class Program
{
    const string k_PlayerPrefsFile = "PlayerPrefs.json";

    public static void Main(string[] i_Args)
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        Application.isEditor = Array.IndexOf(i_Args, "--editor") >= 0;
        PlayerPrefs.Load(k_PlayerPrefsFile);
        Launch();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            run(words);
            PlayerPrefs.Save();
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Loads scene 0 and the AdsMediationManager that the first scene holds (kept across loads, so made
    /// once a run, through Managers), then runs one frame.
    /// </summary>
    public static void Launch()
    {
        Engine.RegisterScene(0, Scene.Build);
        Engine.LoadScene(0);
        _ = LorvaTor.Singleton<LorvaTor.Managers>.Instance.Global.Ads;
        Engine.Step();
    }

    static void run(string[] i_Words)
    {
        switch (i_Words[0])
        {
            case "frames":
                Engine.Step(int.Parse(i_Words[1]));
                break;
            case "down":
                Input.mousePosition = new Vector3(float.Parse(i_Words[1]), 0f, 0f);
                Input.SetMouseButton(true);
                break;
            case "move":
                Input.mousePosition = new Vector3(float.Parse(i_Words[1]), 0f, 0f);
                break;
            case "up":
                Input.SetMouseButton(false);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), i_Words[1]));
                break;
            case "click":
                GameObject target = GameObject.Find(i_Words[1]);
                CanvasBase menu = target != null ? target.GetComponent<CanvasBase>() : null;
                if (target == null)
                {
                    Console.WriteLine("no active object named " + i_Words[1]);
                }
                else if (menu != null && !menu.Root.activeSelf)
                {
                    // A menu's buttons lie under its Root: they can be pressed only while it shows.
                    Console.WriteLine(i_Words[1] + " is not shown");
                }
                else
                {
                    target.SendMessage(i_Words[2]);
                }
                break;
            case "screen":
                screen();
                break;
            default:
                Console.WriteLine("commands: frames N, down X, move X, up, key R, click OBJECT METHOD, screen, quit");
                break;
        }
    }

    /// <summary>
    /// Each active UI text and image fill, then each snake's texts.
    /// </summary>
    static void screen()
    {
        Console.WriteLine("-- screen at frame {0} --", Time.frameCount);
        GameObject canvas = GameObject.Find("Canvas");
        foreach (Text text in canvas.GetComponentsInChildren<Text>())
        {
            Console.WriteLine("{0}/{1}: {2}", text.transform.parent.name, text.name, text.text);
        }
        foreach (Image image in canvas.GetComponentsInChildren<Image>())
        {
            Console.WriteLine("{0}/{1}: fill {2:0.00}", image.transform.parent.name, image.name, image.fillAmount);
        }
        foreach (Snake snake in UnityEngine.Object.FindObjectsOfType<Snake>())
        {
            Console.WriteLine("snake {0}: balls {1}, place {2}, x {3:0.0}, z {4:0.0}",
                snake.Text.Name.text, snake.Text.BallCount.text, snake.Text.Place.text, snake.transform.position.x, snake.transform.position.z);
        }
    }
}
