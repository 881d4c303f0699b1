/*
 * Runs the assembly page, reachable through the static instance. It frees unused assets and logs
 * the start, logs again on destroy, and re-fetches expired content on regaining focus. It also
 * forwards toolbar animation requests until a congratulation has finished.
 */
using UnityEngine;

public class AssemblePageUIManager : MonoBehaviour {

    public static AssemblePageUIManager instance;

    bool toolbarLocked = false;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Resources.UnloadUnusedAssets();
        FlurryLogger.LogStartInFlurry(false);
    }
    
    void OnApplicationFocus(bool focus)
    {
        if (focus && DLC.ContentLoader.IsExpired)
        {
            DLC.ContentLoader.Fetch();
        }
    }

    void OnDestroy()
    {
        FlurryLogger.LogStartInFlurry(true);
    }

    private void ChangeToolbarState()
    {
        if(toolbarLocked)
            return;

        BroadcastMessage("AnimateToolbarState");
    }

    private void CongratulationFinished()
    {
        toolbarLocked = true;
    }
}
