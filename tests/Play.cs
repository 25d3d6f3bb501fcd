using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Starts the game as a new run of the host would: a clear engine, then the host's own launch; and
/// the calls the host makes (frames, input, clicks), with the log captured.
/// </summary>
public static class Play
{
    static StringWriter s_Log;

    /// <summary>
    /// i_IsEmpty takes away what the spawners made and stops them, for a test to place its own objects.
    /// </summary>
    public static void Start(bool i_IsEditor = false, int i_Level = 1, bool i_IsEmpty = false)
    {
        NewApp(i_IsEditor);
        PlayerPrefs.SetInt("LevelData.Level", i_Level);
        Random.InitState(7);
        Program.Launch();
        if (i_IsEmpty)
        {
            GridSpawner grid = Object.FindObjectOfType<GridSpawner>();
            grid.enabled = false;
            foreach (EnemySnake enemy in Object.FindObjectsOfType<EnemySnake>())
            {
                // The snake's parent holds its balls too.
                enemy.transform.parent.gameObject.SetActive(false);
            }
            MKTransformExtensions.RemoveAllChild(grid.transform);
            Engine.Step();
        }
    }

    /// <summary>
    /// A clear engine and the game's per-run statics as a new process has them; the log is captured.
    /// </summary>
    public static void NewApp(bool i_IsEditor = false)
    {
        Engine.Reset();
        Application.isEditor = i_IsEditor;
        foreach (Type type in new[] { typeof(Mediator), typeof(MKCoinManager), typeof(MKScoreManager) })
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            {
                if (field.FieldType == type || field.FieldType == typeof(IMediator))
                {
                    field.SetValue(null, null);
                }
            }
        }
        GameConfiguration.Instance.RateUsData.Init();
        s_Log = new StringWriter();
        Console.SetOut(s_Log);
    }

    /// <summary>
    /// What the game has logged since the last call.
    /// </summary>
    public static string Log()
    {
        string log = s_Log.ToString();
        s_Log.GetStringBuilder().Clear();
        return log;
    }

    public static void Frames(int i_Count)
    {
        Engine.Step(i_Count);
    }

    public static void Seconds(float i_Seconds)
    {
        Engine.Step(Mathf.CeilToInt(i_Seconds * 60f) + 1);
    }

    public static void Click(string i_Object, string i_Method)
    {
        GameObject.Find(i_Object).SendMessage(i_Method);
    }

    /// <summary>
    /// Drags the mouse from i_FromX to i_ToX pixels, a frame at each end.
    /// </summary>
    public static void Drag(float i_FromX, float i_ToX)
    {
        Input.mousePosition = new Vector3(i_FromX, 0f, 0f);
        Input.SetMouseButton(true);
        Engine.Step();
        Input.mousePosition = new Vector3(i_ToX, 0f, 0f);
        Engine.Step();
        Input.SetMouseButton(false);
    }

    public static PlayerSnake Player
    {
        get { return Object.FindObjectOfType<PlayerSnake>(); }
    }

    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// A copy of a prefab the scene's spawners hold, placed at i_Position.
    /// </summary>
    public static GameObject Spawn(GameObject i_Prefab, Vector3 i_Position)
    {
        return Object.Instantiate(i_Prefab, i_Position, Quaternion.identity, null);
    }

    /// <summary>
    /// The position i_Distance ahead of the player's head, in its lane.
    /// </summary>
    public static Vector3 Ahead(float i_Distance)
    {
        return Player.SnakeBalls[0].transform.position + new Vector3(0f, 0f, i_Distance);
    }
}
