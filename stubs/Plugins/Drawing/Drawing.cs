// Stand-in for the Drawing library's texture painting (Drawing.Paint, Drawing.PaintLine, Drawing.NumSamples):
// a round brush laid on a Texture2D's pixels, its edge softened by the hardness and smoothed by sub-samples.
using System;
using UnityEngine;

public static class Drawing
{
	/// <summary>How many points of each pixel are tested against the brush (anti-aliasing of its edge).</summary>
	public enum Samples { None, Samples2, Samples4, Samples8, Samples16 }

	/// <summary>Read by every Paint and PaintLine call.</summary>
	public static Samples NumSamples = Samples.Samples4;

	/// <summary>A round dab of the brush at pos (pixels), radius rad; hardness scales how fast the edge fades in.</summary>
	public static void Paint(Vector2 pos, float rad, Color col, float hardness, Texture2D tex)
	{
		Stroke(pos, pos, rad, col, hardness, tex);
	}

	/// <summary>The brush dragged in a straight line from one point to the other (pixels).</summary>
	public static void PaintLine(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
	{
		Stroke(from, to, rad, col, hardness, tex);
	}

	static void Stroke(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
	{
		if (tex == null || rad <= 0f) return;
		int minX = Math.Max(0, (int)Math.Floor(Math.Min(from.x, to.x) - rad));
		int maxX = Math.Min(tex.width - 1, (int)Math.Ceiling(Math.Max(from.x, to.x) + rad));
		int minY = Math.Max(0, (int)Math.Floor(Math.Min(from.y, to.y) - rad));
		int maxY = Math.Min(tex.height - 1, (int)Math.Ceiling(Math.Max(from.y, to.y) + rad));
		int n = 1 << (int)NumSamples;
		for (int y = minY; y <= maxY; y++)
		{
			for (int x = minX; x <= maxX; x++)
			{
				float cover = 0f;
				for (int i = 0; i < n; i++)
				{
					// Points spread over the pixel's square; a single sample sits at its centre.
					Vector2 p = new Vector2(x + (i + 0.5f) / n, y + Frac(0.5f + i * 0.618034f));
					float d = DistanceToSegment(p, from, to);
					cover += Math.Clamp((rad - d) / rad * hardness, 0f, 1f);
				}
				cover /= n;
				if (cover <= 0f) continue;
				tex.SetPixel(x, y, Color.Lerp(tex.GetPixel(x, y), col, cover));
			}
		}
	}

	static float Frac(float v) { return v - MathF.Floor(v); }

	static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
	{
		Vector2 ab = b - a;
		float len2 = ab.x * ab.x + ab.y * ab.y;
		float t = len2 > 0f ? Math.Clamp(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len2, 0f, 1f) : 0f;
		return Vector2.Distance(p, a + ab * t);
	}
}
