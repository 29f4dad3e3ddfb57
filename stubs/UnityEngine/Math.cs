// Stand-in for Unity's math types (UnityEngine): vectors, quaternions, colours, rects, bounds, rays, Mathf, Random.
using System;

namespace UnityEngine;

public struct Vector2
{
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 up => new Vector2(0, 1);
	public float sqrMagnitude => x * x + y * y;
	public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
	public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	public override bool Equals(object o) => o is Vector2 v && x.Equals(v.x) && y.Equals(v.y);
	public override int GetHashCode() => HashCode.Combine(x, y);
	public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1})");
}

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	/// <summary>
	/// Any index other than 0 or 1 reads and writes z here. Unity throws IndexOutOfRangeException
	/// for an index outside 0 to 2.
	/// </summary>
	public float this[int i] { get => i == 0 ? x : i == 1 ? y : z; set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; } }
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 one => new Vector3(1, 1, 1);
	public static Vector3 up => new Vector3(0, 1, 0);
	public static Vector3 left => new Vector3(-1, 0, 0);
	public static Vector3 right => new Vector3(1, 0, 0);
	public static Vector3 forward => new Vector3(0, 0, 1);
	public float sqrMagnitude => x * x + y * y + z * z;
	public float magnitude => (float)Math.Sqrt(sqrMagnitude);
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	public static Vector3 Project(Vector3 v, Vector3 n) { float s = Dot(n, n); return s < Mathf.Epsilon ? zero : n * (Dot(v, n) / s); }
	public static float Angle(Vector3 a, Vector3 b) { float d = (float)Math.Sqrt(a.sqrMagnitude * b.sqrMagnitude); return d < 1e-15f ? 0 : (float)Math.Acos(Mathf.Clamp(Dot(a, b) / d, -1, 1)) * Mathf.Rad2Deg; }
	public static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
	public static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
	public static Vector3 ClampMagnitude(Vector3 v, float max) => v.sqrMagnitude > max * max ? v.normalized * max : v;
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public override bool Equals(object o) => o is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
	public override int GetHashCode() => HashCode.Combine(x, y, z);
	public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
}

public struct Quaternion
{
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new Quaternion(0, 0, 0, 1);
	public static Quaternion AngleAxis(float angle, Vector3 axis)
	{
		Vector3 n = axis.normalized;
		double h = angle * Mathf.Deg2Rad * 0.5;
		float s = (float)Math.Sin(h);
		return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
	}
	public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
	public Vector3 eulerAngles
	{
		get
		{
			double r12 = 2.0 * (y * z - w * x), r10 = 2.0 * (x * y + w * z), r11 = 1 - 2.0 * (x * x + z * z), ey, ez, c = Math.Sqrt(r10 * r10 + r11 * r11);
			double ex = Math.Atan2(-r12, c);
			if (c < 1e-5) { ez = 0; ey = Math.Atan2(-2.0 * (x * z - w * y), 1 - 2.0 * (y * y + z * z)); }
			else { ey = Math.Atan2(2.0 * (x * z + w * y), 1 - 2.0 * (x * x + y * y)); ez = Math.Atan2(r10, r11); }
			return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
		}
	}
	static float Wrap(double r) { float a = Mathf.Repeat((float)(r * 180 / Math.PI), 360); return a >= 359.9999f ? 0 : a; }
	public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
	public static Quaternion LookRotation(Vector3 forward, Vector3 up)
	{
		Vector3 f = forward.normalized;
		// A zero forward vector quietly gives identity in this stub. Unity also gives identity but
		// logs "Look rotation viewing vector is zero".
		if (f == Vector3.zero) return identity;
		Vector3 r = Vector3.Cross(up, f).normalized;
		if (r == Vector3.zero) r = Vector3.Cross(Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward, f).normalized;
		Vector3 u = Vector3.Cross(f, r), u1 = FromToRotation(Vector3.forward, f) * Vector3.up;
		return AngleAxis(Mathf.Atan2(Vector3.Dot(f, Vector3.Cross(u1, u)), Vector3.Dot(u1, u)) * Mathf.Rad2Deg, f) * FromToRotation(Vector3.forward, f);
	}
	Quaternion Norm() { float m = (float)Math.Sqrt(Dot(this, this)); return m < 1e-9f ? identity : new Quaternion(x / m, y / m, z / m, w / m); }
	public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
	public static float Angle(Quaternion a, Quaternion b) { float d = Math.Min(Math.Abs(Dot(a, b)), 1); return d > 0.999999f ? 0 : (float)Math.Acos(d) * 2 * Mathf.Rad2Deg; }
	public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
	static Quaternion Mix(Quaternion a, Quaternion b, float wa, float wb) => new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb).Norm();
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));
	public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
	{
		float d = Dot(a, b), sg = d < 0 ? -1 : 1;
		d = Math.Abs(d);
		if (d > 0.9995f) return Mix(a, b, 1 - t, sg * t);
		double th = Math.Acos(d), sn = Math.Sin(th);
		return Mix(a, b, (float)(Math.Sin((1 - t) * th) / sn), sg * (float)(Math.Sin(t * th) / sn));
	}
	public static Quaternion FromToRotation(Vector3 from, Vector3 to)
	{
		Vector3 a = from.normalized, b = to.normalized, c = Vector3.Cross(a, b);
		float d = Vector3.Dot(a, b);
		if (d < -0.999999f)
		{
			Vector3 p = Vector3.Cross(Vector3.right, a);
			if (p.sqrMagnitude < 1e-6f) p = Vector3.Cross(Vector3.up, a);
			return AngleAxis(180, p);
		}
		return new Quaternion(c.x, c.y, c.z, 1 + d).Norm();
	}
	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion q, Vector3 v)
	{
		Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
		return v + q.w * t + Vector3.Cross(u, t);
	}
	public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
	public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
	public override bool Equals(object o) => o is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
	public override int GetHashCode() => HashCode.Combine(x, y, z, w);
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new Color(1, 1, 1);
	public static Color gray => new Color(0.5f, 0.5f, 0.5f);
	public static bool operator ==(Color x, Color y) { float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a; return dr * dr + dg * dg + db * db + da * da < 1e-10f; }
	public static bool operator !=(Color x, Color y) => !(x == y);
	public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
	public override bool Equals(object o) => o is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
	public override int GetHashCode() => HashCode.Combine(r, g, b, a);
}

public struct Rect
{
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public struct Bounds
{
	public Vector3 center, extents;
	public Vector3 min => center - extents;
	public Vector3 max => center + extents;
	public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
	public Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
}

public struct Ray
{
	Vector3 dir;
	public Vector3 origin { get; set; }
	/// <summary>
	/// Direction can only be read here and is normalized just once, in the constructor. Unity's Ray
	/// also has a direction setter, which normalizes the new value.
	/// </summary>
	public Vector3 direction => dir;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
}

public static class Mathf
{
	public const float PI = (float)Math.PI, Infinity = float.PositiveInfinity, Epsilon = float.Epsilon;
	public const float Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
	public static float Abs(float f) => Math.Abs(f);
	public static float Min(float a, float b) => a < b ? a : b;
	public static float Max(float a, float b) => a > b ? a : b;
	public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
	public static float Clamp01(float v) => Clamp(v, 0, 1);
	public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
	public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp01(t);
	public static float Sqrt(float f) => (float)Math.Sqrt(f);
	public static float Tan(float f) => (float)Math.Tan(f);
	public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
	public static float Floor(float f) => (float)Math.Floor(f);
	public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0, length);
	public static float DeltaAngle(float a, float b) { float d = Repeat(b - a, 360); return d > 180 ? d - 360 : d; }

	static readonly int[] perm = MakePerm();
	static int[] MakePerm()
	{
		int[] p = new int[512];
		for (int i = 0; i < 256; i++) p[i] = i;
		uint s = 2463534242;
		for (int i = 255; i > 0; i--) { s ^= s << 13; s ^= s >> 17; s ^= s << 5; int j = (int)(s % (uint)(i + 1)); (p[i], p[j]) = (p[j], p[i]); }
		for (int i = 0; i < 256; i++) p[i + 256] = p[i];
		return p;
	}
	static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
	static float Grad(int h, float x, float y)
	{
		switch (h & 7)
		{
			case 0: return x + y; case 1: return -x + y; case 2: return x - y; case 3: return -x - y;
			case 4: return x; case 5: return -x; case 6: return y; default: return -y;
		}
	}
	public static float PerlinNoise(float x, float y)
	{
		float fx = Floor(x), fy = Floor(y);
		int xi = (int)((long)fx & 255), yi = (int)((long)fy & 255);
		x -= fx; y -= fy;
		float u = Fade(x), v = Fade(y);
		int a = perm[xi] + yi, b = perm[xi + 1] + yi;
		float n0 = LerpUnclamped(Grad(perm[a], x, y), Grad(perm[b], x - 1, y), u);
		float n1 = LerpUnclamped(Grad(perm[a + 1], x, y - 1), Grad(perm[b + 1], x - 1, y - 1), u);
		// The result is clamped to 0..1 in this stub. Unity documents that PerlinNoise may return
		// slightly below 0 or above 1.
		return Clamp01(0.5f + 0.5f * LerpUnclamped(n0, n1, v));
	}
}

public static class Random
{
	/// <summary>
	/// Numbers come from System.Random, so a seed given to InitState yields a different sequence
	/// than Unity's own generator does with the same seed.
	/// </summary>
	static System.Random rng = new System.Random(0);
	public static void InitState(int seed) => rng = new System.Random(seed);
	public static float value => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
	public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
	public static float Range(float min, float max) => min + (max - min) * value;
}
