using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Submit dialog for a drawn sprite: sends the drawing as a PNG to the server through ServerManager
/// and shows whether it arrived. Its close button destroys the dialog.
/// </summary>
public class SpriteSubmissionModal : MonoBehaviour
{
    private Text heading;
    private Text statusMessage;
    private Button closeButton;

    private void Awake()
    {
        // Children are found by index, as in the save/load dialog beside this one.
        heading = this.transform.GetChild(0).GetChild(0).GetComponent<Text>();
        statusMessage = this.transform.GetChild(0).GetChild(1).GetComponent<Text>();
        closeButton = this.transform.GetChild(0).GetChild(2).GetComponent<Button>();
        closeButton.onClick.AddListener(Close);
    }

    /// <summary>
    /// Encodes the texture as it is now and sends it with its name and description. The answer
    /// arrives later through the callback.
    /// </summary>
    public void SubmitTexture(string spriteName, string description, Texture2D texture)
    {
        heading.text = "Submit";
        statusMessage.text = "Submitting...";
        byte[] bytes = texture.EncodeToPNG();
        ServerManager.Instance.SubmitSprite(spriteName, description, bytes, OnSubmitted);
    }

    private void OnSubmitted(bool success)
    {
        // The dialog may have been closed before the answer came back.
        if (this == null)
        {
            return;
        }
        statusMessage.text = success ? "Sprite submitted!" : "Submission failed. Please try again later.";
    }

    public void Close()
    {
        Destroy(this.gameObject);
    }
}
