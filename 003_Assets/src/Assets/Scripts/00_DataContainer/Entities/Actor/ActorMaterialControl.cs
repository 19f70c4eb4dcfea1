/*
 * Writes shader properties to the materials of every renderer under an actor, inactive children
 * included, through three nested controllers: outline, rim light and main colour. Each nested
 * controller keeps the outer instance and calls its private SetColor and SetFloat, so all of them
 * reach the same renderers, looked up again on each write. The outline controller also counts
 * timed picking outlines, so a timed hide only takes effect when no newer picking outline has
 * started since.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Colours an actor through the materials of its renderers: outline, rim light and main colour.
/// </summary>
public class ActorMaterialControl
{
    public OutlineMaterialControl OutlineControl { get; private set; }
    public RimMaterialControl RimControl { get; private set; }
    public MainColorMaterialControl MainColorControl { get; private set; }

    private Actor owner;

    public ActorMaterialControl(Actor owner)
    {
        this.owner = owner;

        OutlineControl = new OutlineMaterialControl(this);
        RimControl = new RimMaterialControl(this);
        MainColorControl = new MainColorMaterialControl(this);
    }

    /// <summary>
    /// Renderers are looked up on every call, with the true argument taking in inactive ones, so
    /// renderers added under the actor later are coloured too.
    /// </summary>
    private void SetColor(string property, Color color)
    {
        foreach (Renderer renderer in owner.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material material in renderer.materials)
            {
                material.SetColor(property, color);
            }
        }
    }

    private void SetFloat(string property, float value)
    {
        foreach (Renderer renderer in owner.GetComponentsInChildren<Renderer>(true))
        {
            foreach (Material material in renderer.materials)
            {
                material.SetFloat(property, value);
            }
        }
    }

    public class OutlineMaterialControl
    {
        private ActorMaterialControl control;
        /// <summary>
        /// Number of picking outlines shown so far; each timed hide keeps its own number and acts
        /// only if that number is still the latest.
        /// </summary>
        private int pickingOutlineCount = 0;

        public OutlineMaterialControl(ActorMaterialControl control)
        {
            this.control = control;
        }

        public void ShowOutLine(Color color, float width)
        {
            control.SetColor("_OutlineColor", color);
            control.SetFloat("_Outline", width);
        }

        public void HideOutline()
        {
            // Only the width goes to zero; the outline colour stays as it was until the next
            // ShowOutLine.
            control.SetFloat("_Outline", 0f);
        }

        public void ShowPickingOutlineWithDuration(Color color, float durationInS, float width)
        {
            ShowOutLine(color, width);
            // The timer coroutine runs on the owner actor's MonoBehaviour, not on this plain
            // class.
            control.owner.StartCoroutine(HidePickingOutlineAfter(durationInS));
        }

        private IEnumerator HidePickingOutlineAfter(float durationInS)
        {
            // Example: two picks of 2 s, the second 1 s after the first. The first coroutine takes
            // count 1 and the second takes count 2. At 2 s the first sees the counter at 2 and
            // does nothing, so the outline hides at 3 s.
            int count = ++pickingOutlineCount;
            yield return new WaitForSeconds(durationInS);

            // A newer picking outline keeps showing
            if (count == pickingOutlineCount)
                HideOutline();
        }
    }

    public class RimMaterialControl
    {
        private ActorMaterialControl control;

        public RimMaterialControl(ActorMaterialControl control)
        {
            this.control = control;
        }

        public void ShowRimLight(Color color, float power)
        {
            control.SetColor("_RimColor", color);
            control.SetFloat("_RimPower", power);
        }

        public void HideRimLight()
        {
            control.SetColor("_RimColor", Color.clear);
            control.SetFloat("_RimPower", 0f);
        }
    }

    public class MainColorMaterialControl
    {
        private ActorMaterialControl control;

        public MainColorMaterialControl(ActorMaterialControl control)
        {
            this.control = control;
        }

        public void ShowMainColor(Color color)
        {
            control.SetColor("_Color", color);
        }

        public void HideMainColor()
        {
            control.SetColor("_Color", Color.white);
        }
    }
}
