// Stand-in for Unity (UnityEngine.ParticleSystem): it keeps its settings and whether it plays. With Unity's defaults it
// starts playing when its object first becomes active and plays for its duration, for good as it loops; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private Color m_StartColor = Color.white;
        private bool playing;
        private float startTime;

        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }

        public bool isPlaying { get { return playing && (m_Loop || Time.time - startTime < m_Duration); } }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        public bool IsAlive() { return isPlaying; }

        internal override void OnBecameActive()
        {
            bool first = !awoken;
            base.OnBecameActive();
            if (first && m_PlayOnAwake)
                Play();
        }
    }
}
