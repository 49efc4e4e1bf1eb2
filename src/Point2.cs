using System;
using UnityEngine;

/// <summary>
/// A cell of the level grid, or a one-cell direction. invalid marks "no cell yet" and never equals
/// a real cell.
/// </summary>
[Serializable]
public struct Point2
{
	public int x;
	public int y;

	public static readonly Point2 zero = new Point2(0, 0);
	public static readonly Point2 up = new Point2(0, 1);
	public static readonly Point2 down = new Point2(0, -1);
	public static readonly Point2 left = new Point2(-1, 0);
	public static readonly Point2 right = new Point2(1, 0);
	public static readonly Point2 invalid = new Point2(int.MinValue, int.MinValue);

	public Point2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public static bool operator ==(Point2 a, Point2 b)
	{
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(Point2 a, Point2 b)
	{
		return !(a == b);
	}

	public static Point2 operator +(Point2 a, Point2 b)
	{
		return new Point2(a.x + b.x, a.y + b.y);
	}

	public override bool Equals(object obj)
	{
		return obj is Point2 && this == (Point2)obj;
	}

	public override int GetHashCode()
	{
		return x * 73856093 ^ y * 19349663;
	}

	public override string ToString()
	{
		return string.Format("({0}, {1})", x, y);
	}
}
