using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records the analytics events of packages and puzzles; Events keeps them in order.
/// </summary>
public static class FlurryLogger
{
    public enum PackageEvent
    {
        DOWNLOAD,
        BACK,
        START_PUZZLE
    }

    public static string currentAlias = string.Empty;
    public static readonly List<string> Events = new List<string>();

    private static void Log(string entry)
    {
        Events.Add(entry);
        Debug.Log("Flurry: " + entry);
    }

    /// <summary>
    /// A null alias stands for the package open now.
    /// </summary>
    public static void LogPackageEventInFlurry(string alias, PackageEvent packageEvent)
    {
        Log(packageEvent + " " + (alias ?? currentAlias));
    }

    public static void LogCurrentPackageInFlurry(bool initiatedByUser)
    {
        Log((initiatedByUser ? "OPEN_PACKAGE " : "REOPEN_PACKAGE ") + currentAlias);
    }

    public static void LogStartInFlurry(bool isFinished)
    {
        Log((isFinished ? "PUZZLE_END " : "PUZZLE_START ") + currentAlias);
    }
}
