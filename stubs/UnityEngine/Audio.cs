// Stand-in for Unity's audio (AudioSource, AudioClip): plain objects that keep their clip; nothing is heard.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
    }

    public sealed class AudioClip : Object
    {
        private AudioClip() { }
    }
}
