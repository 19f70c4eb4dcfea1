using UnityEngine;

// A damage number or word (miss, block, critical ...) over a hero's head in battle: it rises from where the hero
// was hit and fades away. Created by DamageTextManager.
public class DamageText : DamageTextBase
{
    public enum Type
    {
        TextMiss,
        TextBlock,
        TextCritical,
    }

    public UILabel Label;
    public float LifeTimeSec = 1f;
    // World units from the hero's feet to above its head, and how far the text rises.
    public float HeadHeight = 2.2f;
    public float RiseHeight = 1f;

    private HeroData owner;
    private ScreenType viewType;
    private Vector3 startPosition;
    private float elapsedSec;

    // text: null keeps the prefab's own text.
    public void Initialize(HeroData owner, ScreenType viewType, string text)
    {
        this.owner = owner;
        this.viewType = viewType;
        if (text != null)
        {
            Label.text = text;
        }

        startPosition = owner.Actor.Position + new Vector3(0f, HeadHeight, 0f);
        owner.DamageTexts.Add(this);
        UpdatePosition(0f);
    }

    void LateUpdate()
    {
        if (owner == null)
            return;

        elapsedSec += Time.deltaTime;
        if (elapsedSec >= LifeTimeSec)
        {
            Remove();
            return;
        }

        float rate = elapsedSec / LifeTimeSec;
        Label.alpha = 1f - rate;
        UpdatePosition(rate);
    }

    private void UpdatePosition(float rate)
    {
        Vector3 worldPosition = startPosition + new Vector3(0f, RiseHeight * rate, 0f);
        transform.localPosition = UiProcedure.WorldToMainRenderTextureRelative(transform, viewType, worldPosition);
    }

    private void Remove()
    {
        owner.DamageTexts.Remove(this);
        owner = null;
        Destroy(gameObject);
    }
}
