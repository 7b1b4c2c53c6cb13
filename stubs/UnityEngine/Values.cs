// Stand-in for the Unity engine's value types: vectors, quaternion, colour, rect, bounds, matrix,
// layer mask, Mathf and Random.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float _x, float _y) { x = _x; y = _y; }

        /// <summary>
        /// Any index other than 0 reads y, unlike Unity, which throws for an index outside 0 and 1.
        /// There is also no setter.
        /// </summary>
        public float this[int _axis] { get { return _axis == 0 ? x : y; } }

        public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
        public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
        public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0); }
        public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }
        /// <summary>
        /// Compares exactly, unlike Unity's Vector2 equality, which allows a tiny tolerance.
        /// </summary>
        public static bool operator ==(Vector2 _a, Vector2 _b) { return _a.x == _b.x && _a.y == _b.y; }
        public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }
        public static Vector2 Lerp(Vector2 _a, Vector2 _b, float _t) { return new Vector2(Mathf.Lerp(_a.x, _b.x, _t), Mathf.Lerp(_a.y, _b.y, _t)); }

        public static float Distance(Vector2 _a, Vector2 _b)
        {
            Vector2 d = _a - _b;
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y);
        }

        public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float _x, float _y, float _z = 0) { x = _x; y = _y; z = _z; }

        /// <summary>
        /// An index other than 0 or 1 reads and writes z, whereas Unity throws.
        /// </summary>
        public float this[int _axis]
        {
            get { return _axis == 0 ? x : _axis == 1 ? y : z; }
            set { if (_axis == 0) x = value; else if (_axis == 1) y = value; else z = value; }
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
        public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
        public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
        public static Vector3 operator *(float _d, Vector3 _a) { return _a * _d; }
        public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }
        public static bool operator ==(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }
        public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 Scale(Vector3 _a, Vector3 _b) { return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z); }
        /// <summary>
        /// Does not clamp _t, unlike Unity's Vector3.Lerp. Vector2.Lerp here does clamp, through
        /// Mathf.Lerp.
        /// </summary>
        public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t) { return _a + (_b - _a) * _t; }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
    }

    /// <summary>
    /// Holds Euler angles only: the stand-in keeps rotations but does no rotation maths.
    /// </summary>
    public struct Quaternion
    {
        private Vector3 m_Euler;

        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(Vector3 _euler) { return new Quaternion { m_Euler = _euler }; }
        public Vector3 eulerAngles { get { return m_Euler; } set { m_Euler = value; } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float _r, float _g, float _b, float _a = 1f) { r = _r; g = _g; b = _b; a = _a; }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
        /// <summary>
        /// Colours are equal when each channel rounds to the same three decimals, so 0.5001 and
        /// 0.4999 match. Unity compares within a much smaller tolerance.
        /// </summary>
        public static bool operator ==(Color _a, Color _b) { return _a.ToString() == _b.ToString(); }
        public static bool operator !=(Color _a, Color _b) { return !(_a == _b); }

        public static Color Lerp(Color _a, Color _b, float _t)
        {
            _t = Mathf.Clamp01(_t);
            return new Color(Mathf.Lerp(_a.r, _b.r, _t), Mathf.Lerp(_a.g, _b.g, _t), Mathf.Lerp(_a.b, _b.b, _t), Mathf.Lerp(_a.a, _b.a, _t));
        }

        public override string ToString() { return string.Format("RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }

        public Vector2 position { get { return new Vector2(x, y); } }
        public Vector2 size { get { return new Vector2(width, height); } }
        public static bool operator ==(Rect _a, Rect _b) { return _a.position == _b.position && _a.size == _b.size; }
        public static bool operator !=(Rect _a, Rect _b) { return !(_a == _b); }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 _center, Vector3 _size) { center = _center; size = _size; }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public struct Matrix4x4
    {
        private float[] m_Values;

        public float this[int _index]
        {
            get { return m_Values == null ? 0 : m_Values[_index]; }
            set { if (m_Values == null) m_Values = new float[16]; m_Values[_index] = value; }
        }

        public override string ToString() { return string.Join(" ", System.Array.ConvertAll(m_Values ?? new float[16], v => v.ToString("0.###"))); }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask _mask) { return _mask.value; }
        public static implicit operator LayerMask(int _value) { return new LayerMask { value = _value }; }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public static class Mathf
    {
        public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
        public static float Pow(float _f, float _p) { return (float)System.Math.Pow(_f, _p); }
        public static float Abs(float _f) { return System.Math.Abs(_f); }
        public static float Clamp01(float _f) { return _f < 0 ? 0 : _f > 1 ? 1 : _f; }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>
        /// Seeds the generator, as the engine's Random.InitState does.
        /// </summary>
        public static void InitState(int _seed) { s_Random = new System.Random(_seed); }

        /// <summary>
        /// NextDouble stays below 1, so _max itself is never returned, while Unity's float Range
        /// can return it. Seeded sequences also differ from the engine's.
        /// </summary>
        public static float Range(float _min, float _max) { return _min + (float)s_Random.NextDouble() * (_max - _min); }
        public static int Range(int _min, int _max) { return _max <= _min ? _min : s_Random.Next(_min, _max); }
    }
}
