// Stand-in for UnityEngine's asset types: ScriptableObject, TextAsset, and the art placeholders Sprite and AudioClip.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        internal static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];

        // UTF-8, without a byte order mark.
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
    }

    // Art is missing here: a sprite is a blank placeholder named after its path.
    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }
}
