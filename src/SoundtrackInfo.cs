/// <summary>
/// Mutable track record. The constructor starts it unloaded, with id zero and an empty name and
/// path.
/// </summary>
public class SoundTrackInfo
{
    public int id;
    public string Filename;
    public string LocalStoragePath;
    public bool isTrackLoaded;

    public SoundTrackInfo()
    {
        isTrackLoaded = false;
        id = 0;
        Filename = string.Empty;
        LocalStoragePath = string.Empty;
    }
}
