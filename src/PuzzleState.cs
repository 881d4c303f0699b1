/*
 * Serializes one puzzle session to XML: its package, name, difficulty, seed, flags and an array of
 * piece states. AddPiece either adds a new piece entry or restores a loaded one. Load reads an
 * existing file, or creates, saves and returns a fresh state when the file is missing.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlRoot("PuzzleState")]
[XmlInclude(typeof(PuzzlePieceState))]
public class PuzzleState
{

    protected Puzzle _puzzle;

    [XmlAttribute("package")]
    public string packageName;

    [XmlAttribute("puzzle")]
    public string name;

    [XmlAttribute("difficulty")]
    public int mode;

    [XmlAttribute("seed")]
    public int seed;

    [XmlAttribute("completed")]
    public bool completed = false;

    [XmlAttribute("rotation")]
    public bool rotation = false;

    [XmlAttribute("filter")]
    public bool filterEnabled = false;

    [XmlElement("hint")]
    public bool hintVisible;

    [XmlArray("Pieces")]
    [XmlArrayItem("Piece")]
    public PuzzlePieceState[] pieces = new PuzzlePieceState[] { };

    public PuzzleState() { }

    public void AddPiece(int id, PuzzlePiece piece)
    {
        // The array grows by one slot, so new ids are expected to arrive in order at the current
        // length. An existing entry means loaded data, which is applied to the piece.
        if (id >= pieces.Length)
        {
            PuzzlePieceState[] temp = new PuzzlePieceState[pieces.Length + 1];
            for (int i = 0; i < pieces.Length; i++)
            {
                temp[i] = pieces[i];
            }

            pieces = temp;
            pieces[id] = new PuzzlePieceState(piece);
        }
        else
        {
            pieces[id].AttachPiece(piece);
            pieces[id].Restore();
        }
    }

    public void Update()
    {
        foreach (PuzzlePieceState piece in pieces)
        {
            piece.Update();
        }
    }

    public void Clean()
    {
    }


    public void Save(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(PuzzleState));
        Stream stream = new FileStream(path, FileMode.Create);
        serializer.Serialize(stream, this);
        stream.Close();
    }


    public static PuzzleState Load(string path)
    {
        PuzzleState state = null;
        // When the file is missing, a new state takes its rotation setting from GameState and is
        // written at once, so the next Load finds it.
        if (File.Exists(path))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PuzzleState));
            using (Stream stream = new FileStream(path, FileMode.Open))
            using (XmlReader reader = XmlReader.Create(stream, CreateReaderSettings()))
            {
                state = serializer.Deserialize(reader) as PuzzleState;
            }
        }
        else
        {
            state = new PuzzleState();

            state.rotation = GameState.GetRotation();

            state.Save(path);
        }

        return state;
    }

    public static PuzzleState LoadFromText(string text)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(PuzzleState));
        using (XmlReader reader = XmlReader.Create(new StringReader(text), CreateReaderSettings()))
        {
            return serializer.Deserialize(reader) as PuzzleState;
        }
    }

    private static XmlReaderSettings CreateReaderSettings()
    {
        XmlReaderSettings settings = new XmlReaderSettings();
        // With no resolver, the reader does not fetch external resources that the XML refers to.
        settings.XmlResolver = null;
        return settings;
    }

    public void ResetSeed()
    {
        // Only a zero seed is replaced with a random one; any other seed is kept.
        seed = seed == 0 ? Mathf.CeilToInt(Random.Range(int.MinValue, int.MaxValue)) : seed;
    }
}
