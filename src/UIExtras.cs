/*
 * Handles the editor's music line toggles: showing line IDs, showing their inval rects, and line
 * addition or removal mode. It binds to the active level and its controller when LevelManager
 * raises OnLevelCreated, and every toggle needs that to have happened first. ID visibility and
 * rect display are kept in local flags, each shown by a sprite swap. Addition and removal flags
 * live on the controller and are read back on each press.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIExtras : MonoBehaviour {

    // Debug UI
    public Image IDvisibleImage;
    public Image IDmoveImage;
    public Image lineAddImage;
    public Image lineRemovalImage;
    public Sprite visibleIDspriteON;
    public Sprite visibleIDspriteOFF;
    public Sprite moveIDspriteON;
    public Sprite moveIDspriteOFF;
    /// <summary>
    /// Starts true, so the first press hides the line IDs.
    /// </summary>
    private bool IDvisibleBool = true;
    private bool IDmoveBool = false;

    public Button IDmoveButton;
    public Color enabledColor;
    public Color selectedColor;
    public Color disabledColor;


    // Extra Objects
    private CustomLevel level;
    private LevelController levelController;

    private void OnEnable()
    {
        LevelManager.OnLevelCreated += SetLevelController;
    }

    private void OnDisable()
    {
        LevelManager.OnLevelCreated -= SetLevelController;
    }

    void SetLevelController()
    {
        level = ManagerBehaviour<LevelManager>.Instance.GetActiveCreatedLevel();
        levelController = level.GetLevelController();
    }

    public void IDVisibleToggle()
    {
        IDvisibleBool = !IDvisibleBool;
        IDvisibleImage.sprite = IDvisibleBool ? visibleIDspriteON : visibleIDspriteOFF;
        level.ToggleLineAppearance(IDvisibleBool);
    }

    public void IDMoveToggle()
    {
        // To prevent you from trapping yourself 
        if(IDmoveButton.interactable)
        {
            // The flag is flipped first, and both the sprite and the rect display follow the new
            // value.
            IDmoveBool = !IDmoveBool;
            IDmoveImage.sprite = IDmoveBool ? moveIDspriteON : moveIDspriteOFF;

            if (IDmoveBool)
            {
                level.DisplayMusicLineInvalRects();
            }
            else
            {
                level.HideMusicLineInvalRects();
            }
        }
    }

    /// <summary>
    /// Making the button unusable also switches rect display off, so the rects never stay shown
    /// behind a dead button.
    /// </summary>
    public void ToggleIDMoveButtonInteractability(bool interactable)
    {
        IDmoveButton.GetComponent<CanvasGroup>().interactable = interactable;
        if (IDmoveBool && !interactable)
        {
            IDmoveBool = false;
            IDmoveImage.sprite = moveIDspriteOFF;
            level.HideMusicLineInvalRects();
        }
    }

    /// <summary>
    /// At most one of addition and removal stays on. Turning addition on clears removal, and both
    /// images reset so only the active mode is highlighted.
    /// </summary>
    public void ToggleMusicLineAdditionMode()
    {
        bool isAdding = levelController.GetMusicLineAdditionFlag();
        isAdding = !isAdding;

        lineAddImage.color = isAdding ? selectedColor : enabledColor;
        lineRemovalImage.color = enabledColor;

        levelController.SetMusicLineAdditionFlag(isAdding);

        if (isAdding)
        {
            levelController.SetMusicLineRemovalFlag(false);
        }
        
    }

    /// <summary>
    /// Mirrors the addition toggle: turning removal on clears the addition flag.
    /// </summary>
    public void ToggleMusicLineRemovalMode()
    {
        bool isRemoving = levelController.GetMusicLineRemovalFlag();
        isRemoving = !isRemoving;

        lineRemovalImage.color = isRemoving ? selectedColor : enabledColor;
        lineAddImage.color = enabledColor;

        levelController.SetMusicLineRemovalFlag(isRemoving);

        if (isRemoving)
        {
            levelController.SetMusicLineAdditionFlag(false);
        }
    }
}
