using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Paints the texture under the mouse with a brush or a flood fill. Only the instance copy of the
/// texture made in Awake is ever changed.
/// </summary>
public class SpriteDrawer : MonoBehaviour
{
    public Texture2D DrawingTexture { get; private set; }

    private MeshRenderer meshRenderer;

    public ColorInput colorInput = ColorInput.Draw;

    private Color colorSaved;

    private Color colorToUse = new Color(0f, 0f, 0f, 1f);

    private Vector2 startPoint = Vector2.zero;

    public float brushRadius = 1f;

    public Drawing.Samples samples;

    public Canvas screenSpaceCanvas;

    public GameObject loadSaveModalPrefab;

    public GameObject submitModalPrefab;

    private void Awake()
    {
        this.meshRenderer = base.GetComponent<MeshRenderer>();
        // Paints a copy, so the texture asset the material came from stays untouched.
        this.DrawingTexture = (Object.Instantiate(this.meshRenderer.material.mainTexture) as Texture2D);
        // Later reads of mainTexture return this same copy, so those reads and DrawingTexture
        // refer to one object.
        this.meshRenderer.material.mainTexture = this.DrawingTexture;
        // Pushes the inspector value into the static Drawing setting before any Paint call.
        Drawing.NumSamples = this.samples;
    }

    private void Update()
    {
        switch (this.colorInput)
        {
            case ColorInput.Draw:
                this.DrawListener();
                break;
            case ColorInput.PaintBucket:
                this.PaintBucketListener();
                break;
        }
    }

    private void DrawListener()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit raycastHit;
            // textureCoord only carries UVs when the ray hits a MeshCollider.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit))
            {
                print(raycastHit.textureCoord);
                this.startPoint = raycastHit.textureCoord;
                // Converts UV (0..1) into pixels. For example, u = 0.5 on a 256-wide texture gives
                // x = 128, and the +1 below makes it 129.
                this.startPoint.x *= this.meshRenderer.material.mainTexture.width;
                this.startPoint.y *= this.meshRenderer.material.mainTexture.height;
                this.startPoint.x += 1f;
                // No Apply here. GetMouseButton is also true on this frame, so the block below
                // uploads it.
                Drawing.Paint(this.startPoint, this.brushRadius, this.colorToUse, 2147483647f, this.DrawingTexture);
            }
        }
        if (Input.GetMouseButton(0))
        {
            RaycastHit raycastHit2;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit2))
            {
                Vector2 vector = raycastHit2.textureCoord;
                vector.x *= this.meshRenderer.material.mainTexture.width;
                vector.x += 1f;
                vector.y *= this.meshRenderer.material.mainTexture.height;
                Texture2D texture2D = this.meshRenderer.material.mainTexture as Texture2D;
                Drawing.Paint(vector, this.brushRadius, this.colorToUse, 2147483647f, this.DrawingTexture);
                // Joins the previous frame's point to this one, so fast strokes leave no gaps
                // between samples.
                Drawing.PaintLine(this.startPoint, vector, this.brushRadius, this.colorToUse, 2147483647f, this.DrawingTexture);
                texture2D.Apply();
                // The next frame's segment starts where this one ended.
                this.startPoint = vector;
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
                // Unlike drawing, this point gets no +1 x offset.
                this.startPoint = raycastHit.textureCoord;
                this.startPoint.x *= this.meshRenderer.material.mainTexture.width;
                this.startPoint.y *= this.meshRenderer.material.mainTexture.height;
                Texture2D texture2D = this.meshRenderer.material.mainTexture as Texture2D;
                // fillColor is the colour being replaced, not the one painted.
                this.colorSaved = texture2D.GetPixel((int)this.startPoint.x, (int)this.startPoint.y);
                StartCoroutine(this.PaintBucket(this.colorSaved, this.startPoint, texture2D));
            }
        }
    }

    /// <summary>
    /// Four-way breadth-first flood fill. The whole fill runs in a single frame, because the only
    /// yield comes after the loop.
    /// </summary>
    private IEnumerator PaintBucket(Color fillColor, Vector2 startPixel, Texture2D texture)
    {
        Queue<Vector2> pixelsToColor = new Queue<Vector2>();
        pixelsToColor.Enqueue(startPixel);
        while (pixelsToColor.Count > 0)
        {
            Vector2 currentPixel = pixelsToColor.Dequeue();
            // The start pixel is always painted, even when the colours match.
            texture.SetPixel((int)currentPixel.x, (int)currentPixel.y, this.colorToUse);
            Vector2 up = new Vector2(currentPixel.x, currentPixel.y + 1f);
            Vector2 down = new Vector2(currentPixel.x, currentPixel.y - 1f);
            Vector2 left = new Vector2(currentPixel.x - 1f, currentPixel.y);
            Vector2 right = new Vector2(currentPixel.x + 1f, currentPixel.y);
            // Without the fillColor != colorToUse guard, painted pixels would still match and be
            // queued forever. Contains stops duplicate queue entries but is linear in queue
            // length.
            if (!pixelsToColor.Contains(up) && this.IsVectorValid(up) && this.GetPixelColor(up) == fillColor && fillColor != this.colorToUse)
            {
                pixelsToColor.Enqueue(up);
            }
            if (!pixelsToColor.Contains(down) && this.IsVectorValid(down) && this.GetPixelColor(down) == fillColor && fillColor != this.colorToUse)
            {
                pixelsToColor.Enqueue(down);
            }
            if (!pixelsToColor.Contains(left) && this.IsVectorValid(left) && this.GetPixelColor(left) == fillColor && fillColor != this.colorToUse)
            {
                pixelsToColor.Enqueue(left);
            }
            if (!pixelsToColor.Contains(right) && this.IsVectorValid(right) && this.GetPixelColor(right) == fillColor && fillColor != this.colorToUse)
            {
                pixelsToColor.Enqueue(right);
            }
            // Uploads the whole texture once for every pixel filled.
            texture.Apply();
        }
        print("End");
        yield return null;
    }

    private Color GetPixelColor(Vector2 point)
    {
        Texture2D texture2D = this.meshRenderer.material.mainTexture as Texture2D;
        return texture2D.GetPixel((int)point.x, (int)point.y);
    }

    private bool IsVectorValid(Vector2 pixel)
    {
        // Half-open bounds: valid x is 0..width-1 and valid y is 0..height-1.
        return pixel.x >= 0f && pixel.x < (float)this.DrawingTexture.width && pixel.y >= 0f && pixel.y < (float)this.DrawingTexture.height;
    }

    public void SetColor(Color c)
    {
        this.colorToUse = c;
    }

    public void ActivatePencil()
    {
        this.colorInput = ColorInput.Draw;
    }

    public void ActivatePaintBucket()
    {
        this.colorInput = ColorInput.PaintBucket;
    }


    public void SaveTexture()
    {
        GameObject saveModalObj = Instantiate(this.loadSaveModalPrefab, this.screenSpaceCanvas.transform);
        saveModalObj.transform.localPosition = Vector3.zero;
        saveModalObj.transform.localScale = Vector3.one;
        SpriteSaveLoadModal modal = saveModalObj.GetComponent<SpriteSaveLoadModal>();
        modal.Initialize(this.DrawingTexture, true);
    }

    public void LoadTexture()
    {
        GameObject saveModalObj = Instantiate(this.loadSaveModalPrefab, this.screenSpaceCanvas.transform);
        saveModalObj.transform.localPosition = Vector3.zero;
        saveModalObj.transform.localScale = Vector3.one;
        SpriteSaveLoadModal modal = saveModalObj.GetComponent<SpriteSaveLoadModal>();
        modal.Initialize(this.DrawingTexture, false);
    }

    public void SubmitTexture()
    {
        GameObject submitModalObj = Instantiate(this.submitModalPrefab, this.screenSpaceCanvas.transform);
        submitModalObj.transform.localPosition = Vector3.zero;
        submitModalObj.transform.localScale = Vector3.one;
        SpriteSubmissionModal modal = submitModalObj.GetComponent<SpriteSubmissionModal>();
        // The two text fields are passed as empty strings.
        modal.SubmitTexture(string.Empty, string.Empty, this.DrawingTexture);
    }

    public void ClearTexture()
    {
        for (int i = 0; i < DrawingTexture.width; i++)
		{
            for (int j = 0; j < DrawingTexture.height; j++)
			{
                // Color.clear is fully transparent, so the mesh shows whatever lies behind it.
                DrawingTexture.SetPixel(i, j, Color.clear);
			}
		}
        // A single upload after every pixel has been set.
        DrawingTexture.Apply();
    }

    public void SetBrushRadius(float radius)
    {
        this.brushRadius = radius;
    }
}
