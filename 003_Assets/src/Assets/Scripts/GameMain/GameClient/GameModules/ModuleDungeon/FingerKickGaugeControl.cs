using UnityEngine;

// The finger kick gauge of a dungeon: it fills with time, and a finger kick takes it whole.
public class FingerKickGaugeControl : MonoBehaviour
{
    public UIProgressBar Gauge;
    public GameObject ReadyEffect;
    public float FillSeconds = 10f;

    private float filled;

    public bool CanUse
    {
        get { return filled >= FillSeconds; }
    }

    public void Init()
    {
        gameObject.SetActive(true);
        filled = 0f;
        Refresh();
    }

    public void UpdateGauge(float deltaTime)
    {
        if (CanUse)
            return;

        filled = Mathf.Min(filled + deltaTime, FillSeconds);
        Refresh();
    }

    public void Use()
    {
        filled = 0f;
        Refresh();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Refresh()
    {
        Gauge.value = FillSeconds > 0f ? filled / FillSeconds : 1f;
        ReadyEffect.SetActive(CanUse);
    }
}
