/*
 * Drives the emission glow of an anvil's renderers. SetAnvilHot lights them in proportion to a hot
 * level. AfterAnvilHot starts a one-second fade on the owner, from full glow down to black. Both
 * calls bump a shared counter, and a fade stops once the counter moves past the value it started
 * with, so only the latest call drives the colour.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The anvil of the blacksmith room: it glows hotter with each hammer hit of the blacksmith event,
/// then cools down.
/// </summary>
public class BlacksmithAnvilControl
{
    private const int MaxHotLevel = 4;
    private const float CoolDownTimeInS = 1.0f;
    private static readonly Color HotColor = new Color(1f, 0.35f, 0f);

    private LevelActor owner;
    private Renderer[] anvilRenderers;
    private int coolDownCount = 0;

    public Transform AnvilTop { get; private set; }

    public BlacksmithAnvilControl(LevelActor owner)
    {
        this.owner = owner;

        AnvilTop = owner.transform;
        Transform anvil = owner.transform;
        foreach (Transform child in owner.GetComponentsInChildren<Transform>(true))
        {
            if (child.name == "AnvilTop")
                AnvilTop = child;
            else if (child.name == "Anvil")
                anvil = child;
        }

        // With no child named Anvil, nothing glows; the owner's own renderers are not used.
        anvilRenderers = anvil == owner.transform ? new Renderer[0] : anvil.GetComponentsInChildren<Renderer>(true);
    }

    public void SetAnvilHot(int hotLevel)
    {
        coolDownCount++;
        // Level 2 of 4 gives ratio 0.5, halfway from black to the hot colour; levels above 4 clamp
        // to full glow and levels below 0 clamp to black.
        SetGlow(Mathf.Clamp01((float)hotLevel / MaxHotLevel));
    }

    public void AfterAnvilHot()
    {
        owner.StartCoroutine(CoolDown(++coolDownCount));
    }

    private IEnumerator CoolDown(int count)
    {
        float elapsed = 0f;
        // The fade always starts from full glow and ends early as soon as a newer call bumps the
        // counter.
        while (elapsed < CoolDownTimeInS && count == coolDownCount)
        {
            SetGlow(1f - elapsed / CoolDownTimeInS);
            elapsed += Time.deltaTime;
            yield return null;
        }

        // A fade that was cut short leaves the colour to the newer call instead of forcing black.
        if (count == coolDownCount)
            SetGlow(0f);
    }

    private void SetGlow(float ratio)
    {
        Color glow = Color.Lerp(Color.black, HotColor, ratio);
        for (int i = 0; i < anvilRenderers.Length; ++i)
        {
            foreach (Material material in anvilRenderers[i].materials)
            {
                material.SetColor("_EmissionColor", glow);
            }
        }
    }
}
