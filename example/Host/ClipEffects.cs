// The host's stand-in for what the scene's animation curves do: a clip that fades widgets
// (AnimatedAlpha / UIWidget alpha, by path under this object) or sets the download widget's
// shown flag. Rising values apply when the clip starts, falling ones when it ends.
using System;
using UnityEngine;

public class ClipEffects : MonoBehaviour
{
    public string[] Clips = new string[0];
    public string[] Paths = new string[0];
    public float[] Values = new float[0];

    public const string VisibleFlag = "#isVisible";

    public void Add(string clip, string path, float value)
    {
        int n = Clips.Length;
        Array.Resize(ref Clips, n + 1);
        Array.Resize(ref Paths, n + 1);
        Array.Resize(ref Values, n + 1);
        Clips[n] = clip;
        Paths[n] = path;
        Values[n] = value;
    }

    public void ClipStarted(string clip)
    {
        Apply(clip, true);
    }

    public void ClipEnded(string clip)
    {
        Apply(clip, false);
    }

    private void Apply(string clip, bool rising)
    {
        for (int i = 0; i < Clips.Length; i++)
        {
            if (Clips[i] != clip || (Values[i] > 0) != rising)
            {
                continue;
            }
            if (Paths[i] == VisibleFlag)
            {
                GetComponent<DownloadProgressWidgetBehaviour>().isVisible = rising;
                continue;
            }
            var target = Paths[i] == "" ? transform : transform.Find(Paths[i]);
            if (target == null)
            {
                continue;
            }
            var animated = target.GetComponent<AnimatedAlpha>();
            if (animated != null)
            {
                animated.alpha = Values[i];
            }
            var widget = target.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.alpha = Values[i];
            }
        }
    }
}
