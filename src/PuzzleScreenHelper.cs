/*
 * Sets the assigned UIRoot's manual size to 800 by 600 in Awake.
 */
using UnityEngine;

public class PuzzleScreenHelper : MonoBehaviour
{
    public UIRoot root;
    public Transform toolbarHolder;

    private void Awake()
    {
        changeScreenSize();
    }

    private void changeScreenSize()
    {
        root.manualWidth = 800;
        root.manualHeight = 600;
    }
}
