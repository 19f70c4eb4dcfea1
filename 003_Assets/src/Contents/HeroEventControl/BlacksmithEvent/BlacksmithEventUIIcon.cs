/*
 * Animates one item icon in the blacksmith cutscene. Init chooses between a rune-style icon and a
 * texture icon and assigns descending draw depths. Move slides the icon linearly to a target. Hit
 * squashes it flat and, except on the last hit, restores it, firing an action at the moment of
 * impact. MoveAsMaterial spirals the icon into a center point while shrinking it. IsMoving reports
 * true while Move or MoveAsMaterial runs.
 */
using System;
using System.Collections;
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

public class BlacksmithEventUIIcon : MonoBehaviour
{
    public UITexture Icon;
    public UISprite RuneBG;
    public UISprite RuneFG;
    public UISprite Frame;
    public UISprite BG;

    bool moveBegin = false;
    public bool IsMoving{ get{ return moveBegin; } }

    /// <summary>
    /// frontDepth is the depth of the topmost layer, and each later layer sits one lower. A Useless
    /// item starting at 10 gives RuneFG 10, RuneBG 9, Frame 8 and BG 7; any other item gives Icon
    /// 10, Frame 9 and BG 8.
    /// </summary>
    public void Init(ItemGenBaseSpec spec, int frontDepth)
    {
        if (spec.ItemCategory == ItemCategory.Useless)
        {
            RuneBG.alpha = 1.0f;
            RuneFG.alpha = 1.0f;
            RuneFG.depth = frontDepth--;
            RuneBG.depth = frontDepth--;
            RuneBG.spriteName = spec.IconName2;
            RuneFG.spriteName = spec.IconName;
        }
        else
        {
            RuneBG.alpha = 0.0f;
            RuneFG.alpha = 0.0f;

            if( spec.ItemCategory == ItemCategory.Equipment )
            {
                Frame.alpha = 1.0f;
                BG.alpha = 1.0f;
            }
            else
            {
                Frame.alpha = 0.0f;
                BG.alpha = 0.0f;
            }

            // The texture loads in a coroutine, so the icon may appear blank for a few frames.
            GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.ItemIconTextureResourceManager.SetTextureCoroutine(Icon, spec.IconName));
            Icon.depth = frontDepth--;
        }

        Frame.depth = frontDepth--;
        BG.depth = frontDepth;
    }

    /// <summary>
    /// IsMoving is already true during the initial delay. The icon jumps to from at once, then
    /// travels to to in 0.2 s, and the final frame is clamped to land exactly on to.
    /// </summary>
    public IEnumerator Move(Vector3 from, Vector3 to, float delaySec)
    {
        moveBegin = true;
        Icon.cachedTransform.localPosition = from;
        yield return new WaitForSeconds(delaySec);

        Vector3 diff = to - from;
        float totalTimeSec = .2f;
        float elapsedTimeSec = 0.0f;
        while (elapsedTimeSec < totalTimeSec)
        {
            yield return null;

            elapsedTimeSec += Time.deltaTime;
            elapsedTimeSec = Math.Min(elapsedTimeSec, totalTimeSec);

            Icon.cachedTransform.localPosition = from + diff * (elapsedTimeSec / totalTimeSec);
        }

        moveBegin = false;
    }

    /// <summary>
    /// One hit takes 0.18 s of wind-up, 0.02 s of flattening and a 0.04 s pause before hitAction
    /// runs. Y scale goes from 1 to 0 while X stays 1 and Z is set to 0. A non-last hit then waits
    /// 0.04 s, unflattens over about 0.02 s and pauses 0.14 s, about 0.44 s in all.
    /// </summary>
    public IEnumerator Hit(Action hitAction, bool isLastHit)
    {
        float fHitTimeSec = 0.02f;
        float fAfterHitMoveTimeSec = 0.04f;
        float elapsedTimeSec = 0.0f;

        yield return new WaitForSeconds(0.18f);

        while(elapsedTimeSec < fHitTimeSec)
        {
            yield return null;

            elapsedTimeSec += Time.deltaTime;
            elapsedTimeSec = Math.Min(elapsedTimeSec, fHitTimeSec);

            Icon.cachedTransform.localScale = Vector3.right + Vector3.up * (1.0f - elapsedTimeSec / fHitTimeSec);
        }

        yield return new WaitForSeconds(fAfterHitMoveTimeSec);

        if (hitAction != null)
        {
            hitAction();
        }

        if (isLastHit)
        {
            // The last hit ends with the icon still flattened, which suits the icons being
            // destroyed right after.
            yield return new WaitForSeconds(0.1f);
            yield break;
        }

        yield return new WaitForSeconds(fAfterHitMoveTimeSec);

        // elapsedTimeSec is clamped at 0.02 from the squash, so counting it back down reverses the
        // same curve.
        while (elapsedTimeSec > 0)
        {
            yield return null;

            elapsedTimeSec -= Time.deltaTime;
            elapsedTimeSec = Math.Max(elapsedTimeSec, 0.0f);

            Icon.cachedTransform.localScale = Vector3.right + Vector3.up * (1.0f - elapsedTimeSec / fHitTimeSec);
        }

        yield return new WaitForSeconds(0.14f);
    }

    public void SetPosition(Vector3 pos)
    {
        Icon.cachedTransform.localPosition = pos;
    }

    /// <summary>
    /// Over 0.8 s the radius shrinks from 200 to 0, the angle advances 540 degrees per second, and
    /// the scale, if needed, falls from 1.4 to 0. At 0.4 s this gives a radius of 100, an angle 216
    /// degrees past the start and a scale of 0.7.
    /// </summary>
    public IEnumerator MoveAsMaterial(Vector3 centerPos, float degreeFromCenter, bool needScale)
    {
        moveBegin = true;

        var totalTimeSec = 0.8f;
        var elapsedTimeSec = 0.0f;

        while(elapsedTimeSec < totalTimeSec)
        {
            var rate = 1.0f - elapsedTimeSec / totalTimeSec;

            float newDistance = 200.0f * rate;
            if (newDistance <= 0.0f)
            {
                newDistance = 0.0f;
            }

            float newDegree = degreeFromCenter + elapsedTimeSec * 540.0f;
            if (newDegree >= 360.0f)
            {
                newDegree -= 360.0f;
            }

            float newScale = (1.0f - elapsedTimeSec / totalTimeSec) * 1.4f;

            Vector3 pos = Vector3.zero;
            // Using sine for x and cosine for y puts 0 degrees straight above the center and turns
            // the icon clockwise as the angle grows.
            pos.x = Mathf.Sin(Mathf.Deg2Rad * newDegree) * newDistance;
            pos.y = Mathf.Cos(Mathf.Deg2Rad * newDegree) * newDistance;
            pos = pos + centerPos;

            Icon.cachedTransform.localPosition = pos;

            if(needScale)
                Icon.cachedTransform.localScale = Vector3.one * newScale;

            yield return null;

            elapsedTimeSec += Time.deltaTime;
            elapsedTimeSec = Math.Min(elapsedTimeSec, totalTimeSec);
        }

        // The loop stops before drawing the zero-radius frame, so the final position is set to the
        // center here.
        Icon.cachedTransform.localPosition = centerPos;

        moveBegin = false;
    }
}
