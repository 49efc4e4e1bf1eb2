// The sprite drawer: the drawing quad under the camera, colour swatches, and the save/load and submit dialogs.
using UnityEngine;
using UnityEngine.UI;

public static partial class GameHost
{
    static void RegisterSpriteDrawing()
    {
        Engine.RegisterScene("Sprite Drawer", -1, () =>
        {
            MainCamera();
            // An 8 x 8 unit quad in front of the camera, painted through a 64 x 64 texture.
            GameObject quad = Obj("Drawing");
            quad.transform.localScale = new Vector3(8f, 8f, 1f);
            quad.AddComponent<MeshRenderer>().material.mainTexture = new Texture2D(64, 64) { name = "Main Character" };
            quad.AddComponent<MeshCollider>();
            SpriteDrawer drawer = quad.AddComponent<SpriteDrawer>();
            drawer.samples = Drawing.Samples.Samples4;
            Transform canvas = Add<Canvas>("Canvas").transform;
            drawer.screenSpaceCanvas = canvas.GetComponent<Canvas>();
            // Each dialog is built once as a prefab here and handed to the drawer.
            drawer.loadSaveModalPrefab = Engine.BuildPrefab(SpriteSaveLoadModalPrefab);
            drawer.submitModalPrefab = Engine.BuildPrefab(SpriteSubmissionModalPrefab);
            Transform palette = Obj("Palette", canvas).transform;
            // Each swatch's lambda captures this scene's drawer, so a click sets that drawer's
            // colour to the swatch's colour.
            Button("Black", palette, () => drawer.SetColor(Color.black));
            Button("White", palette, () => drawer.SetColor(Color.white));
            Button("Red", palette, () => drawer.SetColor(Color.red));
            Button("Blue", palette, () => drawer.SetColor(Color.blue));
        });
    }

    /// <summary>The save/load dialog, laid out as SpriteSaveLoadModal finds its parts by child index.</summary>
    static GameObject SpriteSaveLoadModalPrefab()
    {
        GameObject modal = Obj("SpriteSaveLoadModal");
        Transform panel = Obj("Panel", modal.transform).transform;
        // The panel's children come in this order: Heading, Scroll View, FileName, SaveLoadButton
        // (indices 0 to 3), so adding, removing or reordering any of these shifts the indices
        // SpriteSaveLoadModal looks them up by.
        Label("Heading", panel);
        // Built from the inside call outward: Scroll View goes under the panel first, then
        // Viewport under it, then Content under Viewport.
        Obj("Content", Obj("Viewport", Obj("Scroll View", panel).transform).transform);
        Add<InputField>("FileName", panel);
        Label("Text", Button("SaveLoadButton", panel, null).transform);
        // Added after every child exists, so the whole panel is in place by the time the component
        // is attached.
        SpriteSaveLoadModal script = modal.AddComponent<SpriteSaveLoadModal>();
        // The file entry is built once as its own prefab: a clickable thumbnail image and a label.
        script.fileDisplayButtonPrefab = Engine.BuildPrefab(() =>
        {
            GameObject file = Obj("FileDisplay");
            Add<Image>("Thumbnail", file.transform).gameObject.AddComponent<Button>();
            Label("FileLabel", file.transform);
            return file;
        });
        return modal;
    }

    /// <summary>The submit dialog: heading, status message and close button.</summary>
    static GameObject SpriteSubmissionModalPrefab()
    {
        GameObject modal = Obj("SpriteSubmissionModal");
        Transform panel = Obj("Panel", modal.transform).transform;
        Label("SubmitHeading", panel);
        Label("SubmitStatus", panel);
        Label("Text", Button("CloseButton", panel, null).transform, "Close");
        // Attached last, once the heading, status and close button are all under the panel.
        modal.AddComponent<SpriteSubmissionModal>();
        return modal;
    }
}
