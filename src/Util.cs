/*
 * Static helpers for the game scripts: loading prefabs from Resources, destroying children,
 * setting layers and NGUI fonts over a hierarchy, measuring distance between components, writing
 * and comparing local times as text, and wiring NGUI button clicks to handlers found by method
 * name. The time helpers share one format, so a time written by Now is what GetElapsedSeconds
 * parses back.
 */
using UnityEngine;
using System;
using System.Globalization;

// Helpers shared by the scripts: prefabs, layers, fonts, click events, time and text.
public static class Util
{
    const string TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

    public static bool isShowSystemPopup = false;

    // Prefabs live in Resources/<GamePrefabType>/<name>.
    public static GameObject CreateGameObject(GamePrefabType prefabType, string name)
    {
        // An empty name loads the folder path itself; (Effect, "CombatText") loads
        // "Effect/CombatText".
        string path = string.IsNullOrEmpty(name) ? prefabType.ToString() : prefabType.ToString() + "/" + name;
        GameObject prefab = Resources.Load(path) as GameObject;

        return GameObject.Instantiate(prefab);
    }

    public static void DestroyChild(GameObject parent, bool destroySelf)
    {
        DestroyChild(parent.transform, destroySelf);
    }

    public static void DestroyChild(Transform parent, bool destroySelf)
    {
        // Going backwards keeps the remaining indexes valid; detaching first takes each child out
        // of the parent at once, since Destroy only acts at the end of the frame.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.parent = null;
            GameObject.Destroy(child.gameObject);
        }

        if (destroySelf)
        {
            GameObject.Destroy(parent.gameObject);
        }
    }

    public static void SetLayer(Transform trans, LayerType layerType)
    {
        trans.gameObject.layer = (int)layerType;

        foreach (Transform child in trans)
        {
            SetLayer(child, layerType);
        }
    }

    // Japanese texts need the Japanese font on every label.
    public static void SetFont(Transform root)
    {
        UIFont font = SingletonMono<UIManager>.Instance.jpnFont;
        // true includes labels on inactive objects.
        UILabel[] labels = root.GetComponentsInChildren<UILabel>(true);

        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].bitmapFont = font;
        }
    }

    // Units and bullets stand where their transform is.
    public static float Distance(Component a, Component b)
    {
        // Vector2 drops z, so only the 2D distance counts.
        return Vector2.Distance(a.transform.position, b.transform.position);
    }

    public static string Now()
    {
        return DateTime.Now.ToString(TIME_FORMAT, CultureInfo.InvariantCulture);
    }

    static double GetElapsedSeconds(string time)
    {
        DateTime from;
        if (!DateTime.TryParseExact(time, TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out from))
        {
            // An empty or unparsable time counts as long past: IsOverTime gives true and
            // GetDiffTime "00:00".
            return double.MaxValue;
        }

        return (DateTime.Now - from).TotalSeconds;
    }

    public static bool IsOverTime(string time, double seconds)
    {
        return GetElapsedSeconds(time) >= seconds;
    }

    // Time left until the delay is over, as mm:ss.
    public static string GetDiffTime(string time, double seconds)
    {
        // 300 s with 170.4 s elapsed rounds 129.6 up to 130, giving "02:10"; minutes go past 59,
        // so 3700 s gives "61:40".
        TimeSpan remain = TimeSpan.FromSeconds(Math.Max(0, Math.Ceiling(seconds - GetElapsedSeconds(time))));

        return string.Format("{0:D2}:{1:D2}", (int)remain.TotalMinutes, remain.Seconds);
    }

    public static string ToString(float value)
    {
        // At most one decimal with a dot: 2 gives "2", 1.5 gives "1.5".
        return value.ToString("0.#", CultureInfo.InvariantCulture);
    }

    public static int GetLineCount(string text)
    {
        // Text without a newline gives 1; a trailing newline adds an empty line.
        return text.Split('\n').Length;
    }

    // Characters of the longest line.
    public static int GetTextLength(string text)
    {
        int length = 0;
        foreach (string line in text.Split('\n'))
        {
            length = Mathf.Max(length, line.Length);
        }

        return length;
    }

    // The handler is the first script above the button that has the method.
    public static void AddClickEvent(GameObject button, string methodName)
    {
        // Searches the button itself, then each parent up the tree; the first component with a
        // public method of that name gets the click, and nothing is added if none has one.
        for (Transform trans = button.transform; trans != null; trans = trans.parent)
        {
            foreach (MonoBehaviour mb in trans.GetComponents<MonoBehaviour>())
            {
                if (mb.GetType().GetMethod(methodName) != null)
                {
                    EventDelegate.Add(button.GetComponent<UIButton>().onClick, new EventDelegate(mb, methodName));
                    return;
                }
            }
        }
    }

    // UIManager's handler is called with the button as the sender.
    public static void AddClickEventToUIManager(GameObject button, string methodName)
    {
        EventDelegate del = new EventDelegate(SingletonMono<UIManager>.Instance, methodName);
        // The handler's first parameter receives the button.
        del.parameters[0] = new EventDelegate.Parameter(button);
        EventDelegate.Add(button.GetComponent<UIButton>().onClick, del);
    }
}
