using UnityEngine;

// A coming wave on the dungeon's wave gauge: its monster count, moving to the gauge's start as the wave nears.
public class UiWaveIcon : MonoBehaviour
{
    public UILabel MonsterCountLabel;
    public float GaugeWidth = 400f;

    private Vector3 startPosition;

    public void Init(int monsterCount)
    {
        startPosition = transform.localPosition;
        MonsterCountLabel.text = monsterCount.ToString();
    }

    public void SetPosition(float remainingTimeSec, float totalTimeSec)
    {
        float ratio = totalTimeSec > 0f ? Mathf.Clamp01(remainingTimeSec / totalTimeSec) : 0f;
        transform.localPosition = startPosition + new Vector3(GaugeWidth * ratio, 0f, 0f);
    }
}
