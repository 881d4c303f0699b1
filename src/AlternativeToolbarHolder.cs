/*
 * Swaps the scene's toolbar for an alternative one built from a prefab. Start registers this
 * holder with Puzzle. ShowAlternativeToolbarHolder makes the back button load the previous scene
 * and hides the real toolbar. It then adds the prefab as a child, only the first time, and copies
 * the real toolbar's four anchors onto it. The new panel then occupies the same screen area.
 */
using UnityEngine;

public class AlternativeToolbarHolder : MonoBehaviour
{
    [SerializeField]
    private GameObject RealToolbarHolder;
    private GameObject alternativePanel;
    public void ShowAlternativeToolbarHolder()
    {
        BackButtonHelper.CurrentState = BackButtonHelper.BACK_BUTTON_STATE.LOAD_PREVIOUSSCENE;
        RealToolbarHolder.SetActive(false);
        AddAlternativeToolbarHolderToScene();
        // Turns on the music button script on the panel's second child, at index 1.
        alternativePanel.transform.GetChild(1).GetComponent<MusicButtonBehaviourNGUI>().enabled = true;
    }

    void Start()
    {
        Puzzle.Instance.SetToolbarHolder(this);
    }
    private void AddAlternativeToolbarHolderToScene()
    {
        GameObject prefab = PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.ALTERNATIVE_TOOLBAR);

        if (prefab != null && alternativePanel == null)
        {
            alternativePanel = NGUITools.AddChild(gameObject, prefab);
            alternativePanel.name = "Alternative Toolbar Holder NGUI";

            UIWidget alternativePanelWidget = alternativePanel.GetComponent<UIWidget>();
            UIWidget currentPanelWidget = RealToolbarHolder.GetComponent<UIWidget>();

            alternativePanelWidget.topAnchor = currentPanelWidget.topAnchor;
            alternativePanelWidget.bottomAnchor = currentPanelWidget.bottomAnchor;
            alternativePanelWidget.rightAnchor = currentPanelWidget.rightAnchor;
            alternativePanelWidget.leftAnchor = currentPanelWidget.leftAnchor;
        }
    }
}
