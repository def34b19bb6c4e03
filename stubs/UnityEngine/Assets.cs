// Stand-in for Unity's asset and component types the scripts touch: TextAsset, Texture, Texture2D, AudioClip,
// AudioSource (records what it played), Camera (a plain screen-aligned mapping), Collider, BoxCollider, RaycastHit.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text { get { return new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true).ReadToEnd(); } } // a byte-order mark is dropped
        public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        [SerializeField] internal int m_width, m_height;
        public int width { get { return m_width; } }
        public int height { get { return m_height; } }
    }

    /// <summary>A texture's size only; no pixels are kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_width = width; m_height = height; }

        /// <summary>Size from a PNG header; Unity's 8x8 "missing" texture for other data.</summary>
        internal static Texture2D FromPng(byte[] data)
        {
            bool png = data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
            return png ? new Texture2D(BigEndian(data, 16), BigEndian(data, 20)) : new Texture2D(8, 8);
        }
        static int BigEndian(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing; counts plays so a run can tell a sound was started.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_clip;
        public int playCount;

        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public void Play() { playCount++; }
    }

    /// <summary>Screen-aligned and unscaled: screen point (x, y) is world point (x - width/2, y - height/2) from the camera.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0f), Vector3.forward);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = position - transform.position;
            return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z);
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_size = Vector3.one, m_center;
        public Vector3 size { get { return m_size; } set { m_size = value; } }
        public Vector3 center { get { return m_center; } set { m_center = value; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
    }
}
