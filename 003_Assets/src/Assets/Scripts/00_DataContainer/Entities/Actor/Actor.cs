/*
 * Base MonoBehaviour for anything placed in a level. InitBase must run first: it creates the
 * status and material control, creates the head events once, and only then lets Update tick the
 * status and call the subclass's UpdateChild. The rendering switches flip every renderer and audio
 * source under the object, inactive ones included, and call the effect hooks that subclasses
 * override. The containing level is only set and cleared through its methods.
 */
using UnityEngine;

/// <summary>
/// The base of every actor that stands in a level (heroes, monsters, props):
/// its status, the level that contains it, its position, rendering, picking and head events.
/// </summary>
public abstract class Actor : MonoBehaviour
{
    public int instanceID;

    public ActorStatus Status { get; private set; }

    public LevelData ContainingLevel { get; private set; }

    public ActorMaterialControl MaterialControl { get; private set; }

    public TavernHeadEvent TavernHeadEvent { get; private set; }
    public CombatHeadEvent CombatHeadEvent { get; private set; }

    // Whether the meshes are shown (for the status debug line)
    public bool DevMeshIsEnabled { get; private set; }

    // Set while the actor is hidden by a section clear: its meshes stay off
    public bool IsTurnOffBySectionClear__TEMP;

    /// <summary>
    /// Guards Update: until InitBase has run, Status is null, so Update returns early.
    /// </summary>
    private bool isBaseInitialized = false;

    protected void InitBase()
    {
        Status = new ActorStatus(this);
        MaterialControl = new ActorMaterialControl(this);

        // A second InitBase call keeps the existing head events but replaces Status and
        // MaterialControl.
        if (TavernHeadEvent == null)
            TavernHeadEvent = new TavernHeadEvent(this);
        if (CombatHeadEvent == null)
            CombatHeadEvent = new CombatHeadEvent(this);

        DevMeshIsEnabled = true;
        isBaseInitialized = true;
    }

    protected virtual void Update()
    {
        if (!isBaseInitialized)
            return;

        Status.Update();
        UpdateChild();
    }

    protected virtual void UpdateChild() { }

    #region Position
    public Vector3 Position
    {
        get { return transform.position; }
    }

    public Vector3 Forward
    {
        get { return transform.forward; }
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }
    #endregion

    #region Level
    public void SetContainingLevel(LevelData lvData)
    {
        ContainingLevel = lvData;
    }

    public void RemoveContainingLevel()
    {
        ContainingLevel = null;
    }

    /// <summary>
    /// False when the actor is in no level, so callers need no null check.
    /// </summary>
    public bool IsContainingLevelVisible
    {
        get { return ContainingLevel != null && ContainingLevel.Status.IsMainCamVisible; }
    }
    #endregion

    #region Picking
    public void EnablePicking()
    {
        Status.SetIsPickable(true);
    }

    public void DisablePicking()
    {
        Status.SetIsPickable(false);
    }
    #endregion

    #region Rendering
    /// <summary>
    /// Meshes, effects and sound are switched together; TurnOffRendering reverses all three in the
    /// same order.
    /// </summary>
    public void TurnOnRendering()
    {
        EnableMeshes__TEST();
        RevealAllEffects();
        EnableSoundSource();
    }

    public void TurnOffRendering()
    {
        DisableMesh__TEST();
        HideAllEffects();
        DisableSoundSource();
    }

    protected virtual void EnableMeshes__TEST()
    {
        SetRenderersEnabled(true);
    }

    protected virtual void DisableMesh__TEST()
    {
        SetRenderersEnabled(false);
    }

    private void SetRenderersEnabled(bool enabled)
    {
        // Passing true includes inactive children, so renderers under disabled objects get the
        // state too and show correctly once those objects are activated.
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
        {
            renderer.enabled = enabled;
        }

        // Records the last state set through this method for the status line.
        DevMeshIsEnabled = enabled;
    }

    protected virtual void EnableSoundSource()
    {
        SetSoundSourcesEnabled(true);
    }

    protected virtual void DisableSoundSource()
    {
        SetSoundSourcesEnabled(false);
    }

    private void SetSoundSourcesEnabled(bool enabled)
    {
        // Inactive children are included here too, matching the renderer switch.
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
        {
            source.enabled = enabled;
        }
    }
    #endregion

    #region Attachments
    public virtual void HideAllEffects() { }
    public virtual void RevealAllEffects() { }
    public virtual void DestroyAllEffects() { }
    public virtual void RemoveAllProps() { }

    /// <summary>
    /// Virtual so subclasses can extend it; the base version destroys the whole game object with
    /// its children.
    /// </summary>
    public virtual void Destroy()
    {
        Destroy(gameObject);
    }
    #endregion
}
