/*
 * Lets the user paint on a copy of the mesh's texture by clicking on it. Each frame the tool mode
 * picks either freehand drawing or a flood fill, and both turn the mouse ray's hit UV into pixel
 * coordinates. Drawing keeps the last hit point in startPoint so that frames with the button held
 * are joined by lines, and the fill takes its seed color from that same point. Public methods
 * switch the tool, color and radius, clear the texture, and open dialogs under the canvas that
 * save, load or submit the same texture object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteDrawer : MonoBehaviour
{
    public Texture2D DrawingTexture { get; private set; }

    private MeshRenderer meshRenderer;

    public ColorInput colorInput = ColorInput.Draw;

    /// <summary>
    /// Color under the paint bucket's click, which the fill matches and replaces.
    /// </summary>
    private Color colorSaved;

    private Color colorToUse = new Color(0f, 0f, 0f, 1f);

    /// <summary>
    /// Pixel coordinate of the last hit: the previous point of a stroke when drawing lines, and the
    /// seed of the bucket fill.
    /// </summary>
    private Vector2 startPoint = Vector2.zero;

    public float brushRadius = 1f;

    public Drawing.Samples samples;

    public Canvas screenSpaceCanvas;

    public GameObject loadSaveModalPrefab;

    public GameObject submitModalPrefab;

    private void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        // Painting changes this copy rather than the material's original texture. Setting the copy
        // back as mainTexture makes later reads of material.mainTexture return DrawingTexture.
        DrawingTexture = Object.Instantiate(meshRenderer.material.mainTexture) as Texture2D;
        meshRenderer.material.mainTexture = DrawingTexture;
        // NumSamples is set through the type name, so it is a static value shared by every Drawing
        // call.
        Drawing.NumSamples = samples;
    }

    private void Update()
    {
        switch (colorInput)
        {
            case ColorInput.Draw:
                DrawListener();
                break;
            case ColorInput.PaintBucket:
                PaintBucketListener();
                break;
        }
    }

    private void DrawListener()
    {
        // The frame of the press also passes the GetMouseButton check below, so that frame paints
        // the same point again and draws a zero-length line before the stroke goes on.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit raycastHit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit))
            {
                print(raycastHit.textureCoord);
                // The UV in 0..1 is scaled to pixels: a hit at UV (0.5, 0.25) on a 64x64 texture
                // gives (32, 16), and adding one to x gives (33, 16).
                startPoint = raycastHit.textureCoord;
                startPoint.x *= meshRenderer.material.mainTexture.width;
                startPoint.y *= meshRenderer.material.mainTexture.height;
                startPoint.x += 1f;
                Drawing.Paint(startPoint, brushRadius, colorToUse, 2147483647f, DrawingTexture);
            }
        }
        if (Input.GetMouseButton(0))
        {
            RaycastHit raycastHit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit))
            {
                Vector2 point = raycastHit.textureCoord;
                point.x *= meshRenderer.material.mainTexture.width;
                point.x += 1f;
                point.y *= meshRenderer.material.mainTexture.height;
                Texture2D texture2D = meshRenderer.material.mainTexture as Texture2D;
                Drawing.Paint(point, brushRadius, colorToUse, 2147483647f, DrawingTexture);
                // A line from the previous frame's point fills the gap when the mouse moves more
                // than a brush width between frames. Apply uploads the pixel changes, and without
                // it the strokes would not show.
                Drawing.PaintLine(startPoint, point, brushRadius, colorToUse, 2147483647f, DrawingTexture);
                texture2D.Apply();
                // The next held frame draws its line from here.
                startPoint = point;
            }
        }
    }

    private void PaintBucketListener()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit raycastHit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit))
            {
                startPoint = raycastHit.textureCoord;
                startPoint.x *= meshRenderer.material.mainTexture.width;
                startPoint.y *= meshRenderer.material.mainTexture.height;
                Texture2D texture2D = meshRenderer.material.mainTexture as Texture2D;
                // The int cast truncates the float pixel coordinate toward zero. This is the color
                // the fill will replace.
                colorSaved = texture2D.GetPixel((int)startPoint.x, (int)startPoint.y);
                // The coroutine yields only after the fill loop, so the whole fill finishes inside
                // this call.
                StartCoroutine(PaintBucket(colorSaved, startPoint, texture2D));
            }
        }
    }

    /// <summary>
    /// Breadth-first flood fill. Each dequeued pixel gets colorToUse, and each of its four
    /// neighbours is queued when it is in bounds, still equals fillColor and is not already queued.
    /// Recolored pixels no longer match, so they are not visited again. The fillColor != colorToUse
    /// test stops the loop when the area already has the chosen color. Example: clicking the middle
    /// of a white row of three with red colors it, queues the left and right pixels, colors them,
    /// and ends.
    /// </summary>
    private IEnumerator PaintBucket(Color fillColor, Vector2 startPixel, Texture2D texture)
    {
        Queue<Vector2> pixelsToColor = new Queue<Vector2>();
        pixelsToColor.Enqueue(startPixel);
        while (pixelsToColor.Count > 0)
        {
            Vector2 currentPixel = pixelsToColor.Dequeue();
            texture.SetPixel((int)currentPixel.x, (int)currentPixel.y, colorToUse);
            Vector2 up = new Vector2(currentPixel.x, currentPixel.y + 1f);
            Vector2 down = new Vector2(currentPixel.x, currentPixel.y - 1f);
            Vector2 left = new Vector2(currentPixel.x - 1f, currentPixel.y);
            Vector2 right = new Vector2(currentPixel.x + 1f, currentPixel.y);
            // Contains scans the whole queue, so each check costs time in proportion to the
            // queue's length.
            if (!pixelsToColor.Contains(up) && IsVectorValid(up) && GetPixelColor(up) == fillColor && fillColor != colorToUse)
            {
                pixelsToColor.Enqueue(up);
            }
            if (!pixelsToColor.Contains(down) && IsVectorValid(down) && GetPixelColor(down) == fillColor && fillColor != colorToUse)
            {
                pixelsToColor.Enqueue(down);
            }
            if (!pixelsToColor.Contains(left) && IsVectorValid(left) && GetPixelColor(left) == fillColor && fillColor != colorToUse)
            {
                pixelsToColor.Enqueue(left);
            }
            if (!pixelsToColor.Contains(right) && IsVectorValid(right) && GetPixelColor(right) == fillColor && fillColor != colorToUse)
            {
                pixelsToColor.Enqueue(right);
            }
            // Apply runs once for each dequeued pixel.
            texture.Apply();
        }
        print("End");
        yield return null;
    }

    private Color GetPixelColor(Vector2 point)
    {
        // Awake set the main texture to DrawingTexture, so this read sees pixels this fill has
        // already set, even before Apply.
        Texture2D texture2D = meshRenderer.material.mainTexture as Texture2D;
        return texture2D.GetPixel((int)point.x, (int)point.y);
    }

    private bool IsVectorValid(Vector2 pixel)
    {
        // x must fall in [0, width) and y in [0, height) of DrawingTexture.
        return pixel.x >= 0f && pixel.x < DrawingTexture.width && pixel.y >= 0f && pixel.y < DrawingTexture.height;
    }

    public void SetColor(Color c)
    {
        colorToUse = c;
    }

    public void ActivatePencil()
    {
        colorInput = ColorInput.Draw;
    }

    public void ActivatePaintBucket()
    {
        colorInput = ColorInput.PaintBucket;
    }


    /// <summary>
    /// The dialog is created under the screen-space canvas, centered and at unit scale. Passing
    /// true sets it up to save DrawingTexture.
    /// </summary>
    public void SaveTexture()
    {
        GameObject saveModalObj = Instantiate(loadSaveModalPrefab, screenSpaceCanvas.transform);
        saveModalObj.transform.localPosition = Vector3.zero;
        saveModalObj.transform.localScale = Vector3.one;
        SpriteSaveLoadModal modal = saveModalObj.GetComponent<SpriteSaveLoadModal>();
        modal.Initialize(DrawingTexture, true);
    }

    public void LoadTexture()
    {
        GameObject saveModalObj = Instantiate(loadSaveModalPrefab, screenSpaceCanvas.transform);
        saveModalObj.transform.localPosition = Vector3.zero;
        saveModalObj.transform.localScale = Vector3.one;
        SpriteSaveLoadModal modal = saveModalObj.GetComponent<SpriteSaveLoadModal>();
        // Passing false sets it up for loading, which writes into DrawingTexture itself, so the
        // result shows on the mesh.
        modal.Initialize(DrawingTexture, false);
    }

    public void SubmitTexture()
    {
        GameObject submitModalObj = Instantiate(submitModalPrefab, screenSpaceCanvas.transform);
        submitModalObj.transform.localPosition = Vector3.zero;
        submitModalObj.transform.localScale = Vector3.one;
        SpriteSubmissionModal modal = submitModalObj.GetComponent<SpriteSubmissionModal>();
        // The submission dialog receives two empty strings and the texture.
        modal.SubmitTexture(string.Empty, string.Empty, DrawingTexture);
    }

    public void ClearTexture()
    {
        // Sets every pixel to transparent black, then uploads them with a single Apply.
        for (int i = 0; i < DrawingTexture.width; i++)
		{
            for (int j = 0; j < DrawingTexture.height; j++)
			{
                DrawingTexture.SetPixel(i, j, Color.clear);
			}
		}
        DrawingTexture.Apply();
    }

    public void SetBrushRadius(float radius)
    {
        brushRadius = radius;
    }
}
