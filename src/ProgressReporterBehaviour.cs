/*
 * Fills a sprite with overall progress as a weighted sum of texture preparation and piece
 * placement. ReportingMode sets the weights: 0.3/0.7 for cut-and-place, the default from Awake, or
 * 0/1 for placing only. For example, preparation 1 and placing 0.5 give 0.3 + 0.35 = 0.65.
 */
using UnityEngine;

public class ProgressReporterBehaviour : MonoBehaviour
{
    public enum Mode
    {
        CUT_N_PLACE = 1,
        PLACE = 2
    }

    private float _cuttingWeight;
    private float _placingWeight;

    public UI2DSprite reporter;

    public Mode ReportingMode
    {
        set
        {
            if (value == Mode.CUT_N_PLACE)
            {
                _cuttingWeight = 0.3f;
                _placingWeight = 0.7f;
            }
            else if (value == Mode.PLACE)
            {
                _cuttingWeight = 0f;
                _placingWeight = 1f;
            }
        }
    }

    void Awake()
    {
        ReportingMode = Mode.CUT_N_PLACE;
    }

    public void Refresh(float placingProgress)
    {
        reporter.fillAmount = _cuttingWeight*TextureWizard.PreparationProgress + _placingWeight*placingProgress;
    }

    public void ShowMe()
    {
        gameObject.SetActive(true);
    }

    public void HideMe()
    {
        gameObject.SetActive(false);
    }
}
