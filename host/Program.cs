using System;
using System.Globalization;
using UnityEngine;

// The start: `dotnet run --project host -- [game seconds]` (default 120).
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 120f;

        GameScene.Build();
        new GameObject("Player").AddComponent<DailyRewardTaker>();
        GameScene.Run(seconds, Console.WriteLine);
        PlayerPrefs.Save();
    }
}
