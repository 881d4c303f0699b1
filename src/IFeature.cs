/// <summary>
/// Feature contract: Init sets the feature up and IsActive reports whether it is on.
/// </summary>
public interface IFeature
{
    void Init();
   
    bool IsActive
    {
        get;
    }
}
