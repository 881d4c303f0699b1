/*
 * Describes one saved puzzle and converts it to and from a file name: package_image_difficulty
 * plus optional _completed and _rotation. The parameterless constructors and Update() read the
 * active picture, mode and rotation from game state, and the path constructor parses a name back.
 * Update() also clears completed when no save file with the current name exists.
 */
using System;
using System.IO;
using UnityEngine;

public class SavedGameFile
{

    public string packageCode;
    public int image;
    public int difficulty;
    public bool rotation;
    public bool completed;
    public DateTime lastUpdated;

    public SavedGameFile() : this(DLC.Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex()).PictureSetAlias, DLC.Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex()).IndexInPictureSet, GameState.Mode, GameState.GetRotation())
    {
    }

    public SavedGameFile(bool _completed) : this()
    {
        completed = _completed;
    }

    public SavedGameFile(bool _completed, bool _rotation) : this(_completed)
    {
        rotation = _rotation;
    }


    public SavedGameFile(String path, DateTime date):this(path)
    {
        lastUpdated = date;
    }

    public SavedGameFile(String path)
    {
        string[] splittedFileName;
        string fileName = Path.GetFileNameWithoutExtension(path);

        // Splits on '_'. Parts 0-2 must be package code, image and difficulty, and Parse throws if
        // the last two are not numbers. For example, abc_3_2_completed gives abc, 3, 2 and
        // completed true.
        splittedFileName = fileName.Split("_"[0]);
        packageCode = splittedFileName[0];
        image = Int32.Parse(splittedFileName[1]);
        difficulty = Int32.Parse(splittedFileName[2]);
        // Flags come from a substring search over the whole name, not from particular parts.
        completed = (fileName.IndexOf("completed") != -1);
        rotation = (fileName.IndexOf("rotation") != -1);

    }

    public SavedGameFile(string _packageName, int _image, int _difficulty, bool rotation)
    {
        Update(_packageName, _image, _difficulty, rotation);
    }

    public void Update()
    {
        Update(DLC.Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex()).PictureSetAlias, DLC.Content.GetActivePictureSet().GetAvailablePicture(GameState.GetIndex()).IndexInPictureSet, GameState.Mode, GameState.GetRotation());
        setGameStateAsNew();
    }

    private void setGameStateAsNew()
    {
        if (!File.Exists(SaveGameManager.GetFullPath(GetFilename())))
        {
            completed = false;
        }
    }

    public void Update(string _packageName, int _image, int _difficulty, bool _rotation)
    {
        packageCode = _packageName;
        image = _image;
        difficulty = _difficulty;
        rotation = _rotation;

    }

    public string GetFilename()
    {
        return packageCode + "_" + image + "_" + difficulty + (completed ? "_completed" : string.Empty) + (rotation ? "_rotation" : string.Empty);
    }

}
