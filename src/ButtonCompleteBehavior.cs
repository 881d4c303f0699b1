/*
 * Toggles between the assembly field and the whole picture. Awake finds the object named HintImage
 * and sizes its hint. Each call flips the field's visibility and sets hint opacity to 0.2 when the
 * field is shown or 1 when it is hidden.
 */
using UnityEngine;

public class ButtonCompleteBehavior : MonoBehaviour
{
    private BackgroundHint _hint;

    private bool _isWholePicture;

    private void Awake()
    {
        _hint = GameObject.Find("HintImage").GetComponent<BackgroundHint>();
        _hint.ChangeSizeHint();
    }
    
    public void ChangeStatePicture()
    {
        if (!_isWholePicture)
        {
            Puzzle.Instance.containerField.gameObject.SetActive(true);
            _hint.opacity = 0.2f;
        }
        else
        {
            Puzzle.Instance.containerField.gameObject.SetActive(false);
            _hint.opacity = 1f;
        }
        _hint.ChangeState(true);
        _isWholePicture = !_isWholePicture;
    }
}
