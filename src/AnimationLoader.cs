using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads every idle clip of the menu's Animation once, at no weight, so the first page show does
/// not stall on it; clips already playing are left alone.
/// </summary>
public class AnimationLoader : MonoBehaviour
{
    private void Start()
    {
        Animation anim = GetComponent<Animation>();
        if (anim == null)
        {
            return;
        }
        List<AnimationState> idle = new List<AnimationState>();
        List<float> weights = new List<float>();
        foreach (AnimationState state in anim)
        {
            if (!state.enabled)
            {
                idle.Add(state);
                weights.Add(state.weight);
                state.weight = 0f;
                state.enabled = true;
            }
        }
        anim.Sample();
        for (int i = 0; i < idle.Count; i++)
        {
            idle[i].enabled = false;
            idle[i].weight = weights[i];
        }
    }
}
