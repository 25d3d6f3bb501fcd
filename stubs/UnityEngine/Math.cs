// Stand-in for Unity's math types (UnityEngine): only the members the game, the host and the other
// stand-ins call.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Implements only vector, rotation, color and rectangle arithmetic, clamped interpolation and
    /// seeded random numbers, as plain structs and static helpers over System.Math and
    /// System.Random.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float i_X, float i_Y)
        {
            x = i_X;
            y = i_Y;
        }

        public static Vector2 operator +(Vector2 i_A, Vector2 i_B) { return new Vector2(i_A.x + i_B.x, i_A.y + i_B.y); }
        public static Vector2 operator -(Vector2 i_A, Vector2 i_B) { return new Vector2(i_A.x - i_B.x, i_A.y - i_B.y); }
        public static Vector2 operator *(Vector2 i_A, Vector2 i_B) { return new Vector2(i_A.x * i_B.x, i_A.y * i_B.y); }
        public static Vector2 operator *(Vector2 i_A, float i_D) { return new Vector2(i_A.x * i_D, i_A.y * i_D); }
        public static Vector2 operator /(Vector2 i_A, float i_D) { return new Vector2(i_A.x / i_D, i_A.y / i_D); }
        public static implicit operator Vector2(Vector3 i_V) { return new Vector2(i_V.x, i_V.y); }
        public static implicit operator Vector3(Vector2 i_V) { return new Vector3(i_V.x, i_V.y, 0f); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float i_X, float i_Y, float i_Z)
        {
            x = i_X;
            y = i_Y;
            z = i_Z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized
        {
            get
            {
                float length = magnitude;
                return length > 1e-5f ? this / length : zero;
            }
        }

        public static Vector3 operator +(Vector3 i_A, Vector3 i_B) { return new Vector3(i_A.x + i_B.x, i_A.y + i_B.y, i_A.z + i_B.z); }
        public static Vector3 operator -(Vector3 i_A, Vector3 i_B) { return new Vector3(i_A.x - i_B.x, i_A.y - i_B.y, i_A.z - i_B.z); }
        public static Vector3 operator -(Vector3 i_A) { return new Vector3(-i_A.x, -i_A.y, -i_A.z); }
        public static Vector3 operator *(Vector3 i_A, float i_D) { return new Vector3(i_A.x * i_D, i_A.y * i_D, i_A.z * i_D); }
        public static Vector3 operator /(Vector3 i_A, float i_D) { return new Vector3(i_A.x / i_D, i_A.y / i_D, i_A.z / i_D); }
        public static bool operator ==(Vector3 i_A, Vector3 i_B) { return (i_A - i_B).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 i_A, Vector3 i_B) { return !(i_A == i_B); }

        public override bool Equals(object i_Other)
        {
            // Equals uses the same 1e-5 tolerance as == here, while Unity's Vector3.Equals
            // compares the components exactly.
            return i_Other is Vector3 other && this == other;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2;
        }

        public static Vector3 Lerp(Vector3 i_A, Vector3 i_B, float i_T)
        {
            i_T = Mathf.Clamp01(i_T);
            return i_A + (i_B - i_A) * i_T;
        }

        public static Vector3 Cross(Vector3 i_A, Vector3 i_B)
        {
            return new Vector3(i_A.y * i_B.z - i_A.z * i_B.y, i_A.z * i_B.x - i_A.x * i_B.z, i_A.x * i_B.y - i_A.y * i_B.x);
        }

        public override string ToString()
        {
            // Trailing zeros are dropped here, giving (1, 2, 0), while Unity prints a fixed number
            // of decimals.
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float i_X, float i_Y, float i_Z, float i_W)
        {
            x = i_X;
            y = i_Y;
            z = i_Z;
            w = i_W;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>
        /// The rotation whose forward (z) axis is i_Forward and whose up axis is as near i_Up as it can be.
        /// </summary>
        public static Quaternion LookRotation(Vector3 i_Forward, Vector3 i_Up)
        {
            Vector3 forward = i_Forward.normalized;
            if (forward == Vector3.zero)
            {
                return identity;
            }
            Vector3 right = Vector3.Cross(i_Up, forward).normalized;
            Vector3 up = Vector3.Cross(forward, right);
            float trace = right.x + up.y + forward.z;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((up.z - forward.y) / s, (forward.x - right.z) / s, (right.y - up.x) / s, s / 4f);
            }
            if (right.x > up.y && right.x > forward.z)
            {
                float s = (float)Math.Sqrt(1f + right.x - up.y - forward.z) * 2f;
                return new Quaternion(s / 4f, (up.x + right.y) / s, (forward.x + right.z) / s, (up.z - forward.y) / s);
            }
            if (up.y > forward.z)
            {
                float s = (float)Math.Sqrt(1f + up.y - right.x - forward.z) * 2f;
                return new Quaternion((up.x + right.y) / s, s / 4f, (forward.y + up.z) / s, (forward.x - right.z) / s);
            }
            float t = (float)Math.Sqrt(1f + forward.z - right.x - up.y) * 2f;
            return new Quaternion((forward.x + right.z) / t, (forward.y + up.z) / t, t / 4f, (right.y - up.x) / t);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float i_R, float i_G, float i_B, float i_A)
        {
            r = i_R;
            g = i_G;
            b = i_B;
            a = i_A;
        }

        public Color(float i_R, float i_G, float i_B) : this(i_R, i_G, i_B, 1f)
        {
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public static bool operator ==(Color i_A, Color i_B)
        {
            // Components must match exactly here, whereas Unity compares colors with a small
            // tolerance.
            return i_A.r == i_B.r && i_A.g == i_B.g && i_A.b == i_B.b && i_A.a == i_B.a;
        }

        public static bool operator !=(Color i_A, Color i_B) { return !(i_A == i_B); }

        public override bool Equals(object i_Other)
        {
            return i_Other is Color other && this == other;
        }

        public override int GetHashCode()
        {
            return r.GetHashCode() ^ g.GetHashCode() << 2 ^ b.GetHashCode() >> 2 ^ a.GetHashCode() >> 1;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float i_X, float i_Y, float i_Width, float i_Height)
        {
            x = i_X;
            y = i_Y;
            width = i_Width;
            height = i_Height;
        }

        public Rect(Rect i_Source) : this(i_Source.x, i_Source.y, i_Source.width, i_Source.height)
        {
        }

        public Vector2 size { get { return new Vector2(width, height); } }
    }

    public static class Mathf
    {
        public static float Lerp(float i_A, float i_B, float i_T)
        {
            return i_A + (i_B - i_A) * Clamp01(i_T);
        }

        public static float Clamp01(float i_Value)
        {
            return i_Value < 0f ? 0f : (i_Value > 1f ? 1f : i_Value);
        }

        public static float Abs(float i_Value)
        {
            return Math.Abs(i_Value);
        }

        public static int RoundToInt(float i_Value)
        {
            return (int)Math.Round(i_Value);
        }

        public static int CeilToInt(float i_Value)
        {
            return (int)Math.Ceiling(i_Value);
        }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static void InitState(int i_Seed)
        {
            s_Random = new System.Random(i_Seed);
        }

        /// <summary>
        /// A float in [0, 1], both ends included.
        /// </summary>
        public static float value
        {
            get { return (float)(s_Random.Next(0, 16777217) / 16777216.0); }
        }

        /// <summary>
        /// An int from i_Min up to, not including, i_Max (i_Min when the range is empty).
        /// </summary>
        public static int Range(int i_Min, int i_Max)
        {
            return i_Max > i_Min ? s_Random.Next(i_Min, i_Max) : i_Min;
        }

        /// <summary>
        /// A float from i_Min to i_Max, both included.
        /// </summary>
        public static float Range(float i_Min, float i_Max)
        {
            return i_Min + (i_Max - i_Min) * value;
        }
    }
}
