/*
 * Keeps one active PuzzleState and the SavedGameFile that names it. Files are stored as
 * Saves/<name>.save_v2 under the persistent data path. GetState must run before UpdateAndSave,
 * because it creates the state those calls work on. LoadSavedGamesList lists the folder, newest
 * first.
 */
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using System;

public static class SaveGameManager
{
    private const string extension = "save_v2";
    private const string namePattern = "*." + extension;

    public static PuzzleState state;
    private static List<SavedGameFile> saves = new List<SavedGameFile>();
    private static SavedGameFile savedgame;
    public static SavedGameFile SavedGame { get { return savedgame; } }

    private static string currentPath;
    private static bool initialized = false;

    private static string GetStoragePath()
    {
        return Path.Combine(UnityEngine.Application.persistentDataPath, "Saves");
    }

    public static string GetFullPath(string filename)
    {
        // Example: the filename abc gives <persistentDataPath>/Saves/abc.save_v2.
        return Path.Combine(GetStoragePath(), filename) + "." + extension;
    }

    private static void Initialize()
    {
        if (!initialized)
        {
            Directory.CreateDirectory(GetStoragePath());
            initialized = true;
        }
    }

    public static List<SavedGameFile> LoadSavedGamesList()
    {
        Initialize();

        saves = new List<SavedGameFile>();
        DirectoryInfo directory = new DirectoryInfo(GetStoragePath());
        FileInfo[] files = directory.GetFiles(namePattern);
        foreach (FileInfo file in files)
        {
            saves.Add(new SavedGameFile(file.FullName, file.LastWriteTimeUtc));
        }
        // Sorts by last write time, comparing s2 to s1 so the newest comes first.
        saves.Sort((SavedGameFile s1, SavedGameFile s2) => { return s2.lastUpdated.CompareTo(s1.lastUpdated); });
        return saves;
    }

    public static PuzzleState GetState()
    {
        if (savedgame == null)
        {
            savedgame = new SavedGameFile();
        }
        else
        {
            savedgame.Update();
        }

        currentPath = GetFullPath(savedgame.GetFilename());

        if (state != null)
        {
            state.Clean();
        }

        state = PuzzleState.Load(currentPath);

        return state;
    }

    public static void Save()
    {
        if (state != null)
        {
            // The flags are copied onto savedgame before it is asked for a filename.
            savedgame.completed = state.completed;
            savedgame.rotation = state.rotation;
            // All four flag-combination files are deleted before the write, then the state is
            // written under the current name.
            Remove();
            currentPath = GetFullPath(savedgame.GetFilename());
            state.Save(currentPath);
        }
    }

    public static void UpdateAndSave()
    {
        // This needs state to be non-null, because Update is called before the check inside Save.
        state.Update();
        Save();
    }

    public static PuzzleState Reset()
    {
        Remove();
        return GetState();
    }

    private static void Remove(SavedGameFile save)
    {
        File.Delete(GetFullPath(save.GetFilename()));
    }

    private static void Remove()
    {
        // Builds one SavedGameFile for each pair of boolean flags and deletes each one's file.
        Remove(new SavedGameFile(false, false));
        Remove(new SavedGameFile(true, false));
        Remove(new SavedGameFile(false, true));
        Remove(new SavedGameFile(true, true));
    }
}
