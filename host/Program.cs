/*
 * Parses the optional game seconds with the invariant culture, so "90.5" works in any locale. It
 * then builds the scene, adds the two player helpers and runs with status lines printed to the
 * console, then quits.
 */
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
        GameObject player = new GameObject("Player");
        player.AddComponent<DailyRewardTaker>();
        player.AddComponent<GameOverRestarter>();
        GameScene.Run(seconds, Console.WriteLine);
        EngineLoop.Quit();
    }
}
