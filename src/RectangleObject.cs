using UnityEngine;

/// <summary>
/// A square UI object: a GameObject with a UIWidget, created under a container and named by its
/// prefix and id.
/// </summary>
public class RectangleObject
{
    protected int _id;
    protected UIWidget _widget;
    private GameObject _go;

    public RectangleObject(int id, Transform container)
    {
        _id = id;
        _go = NGUITools.AddChild(container.gameObject);
        _go.name = getNamePrefix() + id;
        _widget = _go.AddComponent<UIWidget>();
    }

    public virtual string getNamePrefix()
    {
        return "rectangle_";
    }

    public GameObject getGo()
    {
        return _go;
    }

    public Transform getTransform()
    {
        return _go.transform;
    }

    public void setSize(int size)
    {
        _widget.width = size;
        _widget.height = size;
    }
}
