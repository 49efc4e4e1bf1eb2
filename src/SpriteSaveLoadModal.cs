/*
 * Runs a dialog that either saves a texture as a PNG in the app's persistent data folder or loads
 * one back into it, chosen by the flag passed to Initialize. Awake finds the heading, file list,
 * name field and action button by their child positions. Initialize then labels and wires the
 * button and fills the list with one thumbnail button for each saved PNG. Clicking a thumbnail
 * only puts its name in the field; the action button reads that field, acts, and destroys the
 * dialog, whose OnDestroy frees the thumbnail textures and sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class SpriteSaveLoadModal : MonoBehaviour
{

    private string basePathForFiles;

    public GameObject fileDisplayButtonPrefab;
    public Texture2D returnedTexture;

    private Text heading;
    private Transform contentObject;
    private InputField fileName;
    private Button saveLoadButton;
    // The thumbnails' textures and sprites, released with the dialog.
    private List<Object> thumbnails = new List<Object>();

    private void Awake()
    {
        // Saving, loading and the thumbnail list all build their paths from this folder.
        basePathForFiles = Application.persistentDataPath + "/Created Sprites/Main Character";
        // The lookups use fixed child indices, so the prefab must keep the heading, scroll
        // content, name field and button in this order under its first child.
        heading = this.transform.GetChild(0).GetChild(0).GetComponent<Text>();
        contentObject = this.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0);
        fileName = this.transform.GetChild(0).GetChild(2).GetComponent<InputField>();
        saveLoadButton = this.transform.GetChild(0).GetChild(3).GetComponent<Button>();
    }


    /// <summary>
    /// Depends on the fields that Awake sets. Unity runs Awake during Instantiate for an active
    /// object, so calling this right after Instantiate works.
    /// </summary>
    public void Initialize(Texture2D targetTexture, bool isSave)
    {
        returnedTexture = targetTexture;
        if (isSave)
        {
            heading.text = "Save";
            saveLoadButton.transform.GetChild(0).GetComponent<Text>().text = "Save";
            saveLoadButton.onClick.AddListener(SaveTexture);
        }
        else
        {
            heading.text = "Load";
            saveLoadButton.transform.GetChild(0).GetComponent<Text>().text = "Load";
            saveLoadButton.onClick.AddListener(LoadTexture);
        }

        GenerateThumbnails();
    }

    private void SaveTexture()
    {
        // Deleting and then writing replaces any file of the same name. An empty name field gives
        // a file named ".png".
        byte[] bytes = returnedTexture.EncodeToPNG();
        if(!Directory.Exists(basePathForFiles))
        {
            Directory.CreateDirectory(basePathForFiles);
        }

        if(File.Exists(basePathForFiles + "/" + fileName.text + ".png"))
        {
            File.Delete(basePathForFiles + "/" + fileName.text + ".png");
        }

        File.WriteAllBytes(basePathForFiles + "/" + fileName.text + ".png", bytes);

        Destroy(this.gameObject);
    }

    private void LoadTexture()
    {
        if(File.Exists(basePathForFiles + "/" + fileName.text + ".png"))
        {
            byte[] bytes = File.ReadAllBytes(basePathForFiles + "/" + fileName.text + ".png");
            // LoadImage replaces the texture's pixels and size with the file's. A missing file
            // leaves the texture unchanged, and the dialog closes in both cases.
            returnedTexture.LoadImage(bytes);
        }
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
        foreach (Object thumbnail in thumbnails)
        {
            // Textures and sprites made at runtime are not freed along with the dialog, so each
            // one is destroyed here.
            Destroy(thumbnail);
        }
    }

    private void GenerateThumbnails()
    {
        if(Directory.Exists(basePathForFiles))
        {
            DirectoryInfo dir = new DirectoryInfo(basePathForFiles);
            List<string> fileNames = new List<string>();
            // Lists only files in this folder that end in .png, without searching subfolders.
            FileInfo[] fileInfo = dir.GetFiles("*.png");
            foreach (FileInfo f in fileInfo)
            {
                fileNames.Add(f.Name);
            }

            foreach (string pngFileName in fileNames)
            {
                byte[] textureBytes = File.ReadAllBytes(basePathForFiles + "/" + pngFileName);
                // LoadImage replaces the size given here with the PNG's own size.
                Texture2D newTexture = new Texture2D(returnedTexture.width, returnedTexture.height);
                newTexture.LoadImage(textureBytes);
                // The sprite covers the whole texture and has a centered pivot.
                Sprite newSprite = Sprite.Create(newTexture, new Rect(Vector2.zero, new Vector2(newTexture.width, newTexture.height)), new Vector2(0.5f, 0.5f));
                thumbnails.Add(newTexture);
                thumbnails.Add(newSprite);

                GameObject newFileDisplay = Instantiate(fileDisplayButtonPrefab, contentObject);
                newFileDisplay.transform.GetChild(0).GetComponent<Image>().sprite = newSprite;
                // Only the ".png" is dropped. For example, "a.b.png" becomes "a.b", so choosing it
                // looks for "a.b.png".
                string fileNameNoExtension = Path.GetFileNameWithoutExtension(pngFileName);
                newFileDisplay.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() => { fileName.text = fileNameNoExtension; });
                newFileDisplay.transform.GetChild(1).GetComponent<Text>().text = fileNameNoExtension;
            }
        }
    }
}
