/*
 * Steps a slider's value with two buttons and dims each button when the slider reaches that end of
 * its range. Start finds the Slider on this GameObject. SetButtonInteractability compares the
 * current value with the slider's min and max. The scroll methods move the value by the active
 * level's slow-scroll amount, which Unity's Slider clamps to its range.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICameraSlider : MonoBehaviour {

    [Tooltip("Options for music selection")]
    [SerializeField] private Button leftSlowScrollButton, rightSlowScrollButton;

    private Slider sliderComponent;
    [SerializeField] private UIEditorMode editorModeUI;

    private void Start()
    {
        // The left button starts dimmed and the right one usable, which matches a slider resting
        // at its minimum.
        editorModeUI.ToggleButton(leftSlowScrollButton.gameObject.GetComponent<CanvasGroup>(), false);
        editorModeUI.ToggleButton(rightSlowScrollButton.gameObject.GetComponent<CanvasGroup>(), true);

        // sliderComponent stays null until Start runs, so the other methods can only be used after
        // that.
        sliderComponent = GetComponent<Slider>();
    }

    public void SetButtonInteractability()
    {
        // Each button is dimmed only when the value sits exactly on its end of the range.
        editorModeUI.ToggleButton(leftSlowScrollButton.gameObject.GetComponent<CanvasGroup>(), sliderComponent.value != sliderComponent.minValue);
        editorModeUI.ToggleButton(rightSlowScrollButton.gameObject.GetComponent<CanvasGroup>(), sliderComponent.value != sliderComponent.maxValue);
    }

    public void ScrollLeftSlowly()
    {
        // The step is read from the active level on every press, so it follows whatever that level
        // returns at the time.
        sliderComponent.value -= ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().GetSlowScroll();
    }

    public void ScrollRightSlowly()
    {
        sliderComponent.value += ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel().GetSlowScroll();
    }
}
