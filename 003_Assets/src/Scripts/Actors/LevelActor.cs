/*
 * Base MonoBehaviour for a level's scene object; once its assets load, it runs a per-frame loop
 * that calls the subclass hook UpdateChild and recomputes UiLimit from the level's bottom object
 * and a point a fixed height above it. It keeps a pool of "Line_" child slots that callers reserve
 * and free, and it tracks props that follow the level's render on/off state and are destroyed with
 * it. It wraps the legacy Animation component for immediate, blended and randomly delayed clip
 * playback. Picking hits are sent by hit-box type to virtual handlers, followed by a per-type
 * sound from soundControl, whose setup coroutine reads LvData, so LvData must be set first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using gartaVel.Engine;
using Inn.Network.API.Definitions.Cs;
using Inn.Network.API.Definitions.Types;

/// <summary>
/// The actor that represents activities.
/// The activity related resource and the status is held here.
/// </summary>
public abstract class LevelActor : MonoBehaviour {
    //Logic related status
    public LevelData LvData;

    /// <summary>
    /// Used as the prefix of clip names, so "_Basic_Stand_01" and "_HITBOX_&lt;type&gt;" clips must
    /// exist under this exact prefix to be found.
    /// </summary>
    public string ModelName;

    //Effects
    public LevelActorEffectManager EffectManager;

    public List<GameObject> BaseModelObjects;

    //Box Collider Position Connector
    public LevelActorBoxConnector BoxConnector;

    public GameObject[] Features;


    public LevelActorSoundVolumeControl soundControl;

    public bool IsForceEnableRender = false;

	public Vector2 UiLimit = new Vector2();
    /// <summary>
    /// Line and LineReservation are parallel lists filled together by LoadReservationLineData;
    /// index i of LineReservation tells whether Line[i] is taken.
    /// </summary>
    public System.Collections.Generic.List<GameObject> Line = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<bool> LineReservation = new System.Collections.Generic.List<bool>();

	public GameObject BottomBaseObject;
	public GameObject TopFrameObject;

	private GameObject shiningEffect;


    /// <summary>
    /// Returns the first unreserved slot in list order and marks it taken; returns null when every
    /// slot is reserved or no slots were loaded, so callers must handle null.
    /// </summary>
    public GameObject ReserverLine()
    {
        // Linear Search
        for (int i = 0; i < LineReservation.Count; ++i)
        {
            bool bIsReserved = LineReservation[i];
            if (bIsReserved) { continue; }
            LineReservation[i] = true;
            return Line[i];
        }
        return null;
    }

    /// <summary>
    /// Frees only the first matching slot; a seat that is not in Line is ignored without error.
    /// </summary>
    public void FreeLine(GameObject seat)
    {
        for (int i = 0; i < Line.Count; ++i)
        {
            if (Line[i] == seat)
            { 
                LineReservation[i] = false;
                return;
            }
        }

    }

    public LevelActorCollisionManager collisionManager;

    /// <summary>
    /// Props registered through AddRenderedProp; they are shown and hidden with the level and
    /// destroyed in OnDestroy.
    /// </summary>
    private List<GameObject> RenderedProps = new List<GameObject>();

    public DustControl DungeonDustControl { get; private set; }

    /// <summary>
    /// Dungeon return Dust
    ///
    /// This is created for dungeon levels.
    /// When dungeon's eventmap does not placed,
    /// We cannot know that a dungeon is cleared or not.
    ///
    /// So we creates Dust when the hero is returned to the dungeon.
    /// </summary>
    public void CreateDungeonDustControl()
    {
        DustControl DC = new DustControl(this);
        DungeonDustControl = DC;
    }

    /// <summary>
    /// Entry point of the update cycle: StartChild runs once, then the Updater coroutine starts and
    /// keeps running until the component's coroutines stop.
    /// </summary>
    public virtual void OnAssetLoaded()
    {
        StartContents();
    }

    /// <summary>
    /// Waits for the sound objects to finish loading before setting volumes, because InitVolume
    /// works on what Init created; reads LvData.Spec, so LvData must already be assigned.
    /// </summary>
    public IEnumerator InitSoundControl()
    {
        soundControl = new LevelActorSoundVolumeControl();
        // Start to use SoundObject
        yield return StartCoroutine(soundControl.Init(this, LvData.Spec.SoundCount, LvData.Spec.SoundNames));

        soundControl.InitVolume();
    }

    public IEnumerator InitEffectManager()
    {
        EffectManager = new LevelActorEffectManager(this);
        yield return StartCoroutine(EffectManager.LoadEffects());
    }

    void StartContents () {
        StartChild ();
		StartCoroutine( Updater() );
    }

    /// <summary>
    /// Each frame the subclass update runs first, then UiLimit is refreshed, so UI placement
    /// follows camera or level movement with no extra calls.
    /// </summary>
    IEnumerator Updater() {
		while ( true ) {
			UpdateChild();
            if (this.LvData != null)
            {
                SetUILimit(this.LvData);
            }
            yield return null;
		}
    }

    /// <summary>
    /// UiLimit.x receives the projected y of the bottom object and UiLimit.y that of a point
    /// straight above it, both relative to the main render texture.
    /// </summary>
    void SetUILimit(LevelData lvData)
    {
        Vector3 bottomPos = BottomBaseObject.transform.position;
        Vector3 topPos = bottomPos;

        // Hunting dungeon levels use a taller offset (6.8) than other levels (6.3) for the top
        // point.
        if (lvData.IsHuntingDungeonLevel)
        {
            topPos.y += 6.8f;
        }
        else
        {
            topPos.y += 6.3f;
        }
        
        // Inn levels are projected through the inn camera; other levels use the overload that
        // takes no camera.
        if(lvData.IsInnLevel)
        {
            UiLimit.x = UiProcedure.WorldToMainRenderTextureRelative(bottomPos, GameInstance.Instance.CameraManager.InnCamera).y;
            UiLimit.y = UiProcedure.WorldToMainRenderTextureRelative(topPos, GameInstance.Instance.CameraManager.InnCamera).y;
        }
        else
        {
            UiLimit.x = UiProcedure.WorldToMainRenderTextureRelative(bottomPos).y;
            UiLimit.y = UiProcedure.WorldToMainRenderTextureRelative(topPos).y;
        }
    }
    

    protected virtual void UpdateChild() { }
    protected virtual void StartChild() { }

    /// <summary>
    /// Reservation Line을 모두 읽어들인다.
    /// </summary>
    protected void LoadReservationLineData()
    {
        foreach (Transform currentTransform in this.gameObject.GetComponentsInChildren<Transform>())
        {
            // Only children whose name begins with "Line_" become slots, added in
            // GetComponentsInChildren order, which sets the order in which ReserverLine hands them
            // out.
            if (false == currentTransform.name.StartsWith("Line_")) { continue; }

            Line.Add(currentTransform.gameObject);
            LineReservation.Add(false);
        }
    }

    /// <summary>
    /// Features is indexed by the enum's integer value; returns null when the array is missing, the
    /// slot is empty, or the object has no component of type T.
    /// </summary>
    public T GetFeature<T>(LevelFeatureType featureType) where T : Component
    {
        if (Features == null) { return null; }

        GameObject feature = this.Features[(int)featureType];
        if (feature == null) { return null; }

        T renderer = feature.GetComponent<T>();

        return renderer;
    }

    public virtual void InitializeAnimations(Dictionary<string, AnimationClip> baseAnimClips, Dictionary<string, AnimationClip> eventAnimClips) { }
    /// <summary>
    /// The base returns an empty string, which makes both flag-swing methods return without doing
    /// anything; subclasses override it to name a real clip.
    /// </summary>
    protected virtual string AnimationNameForLevelFlagSwing
    {
        get
        {
            return string.Empty;
        }
    }
    private Animation animationCache;
    /// <summary>
    /// Lazily caches the Animation component on first access so later calls skip GetComponent.
    /// </summary>
    protected Animation Animation
    {
        get
        {
            if (animationCache == null)
            {
                animationCache = GetComponent<Animation>();
            }

            return animationCache;
        }
    }

    public void SwingLevelFlagImmediately()
    {
        string animationName = AnimationNameForLevelFlagSwing;
        if (animationName == string.Empty) { return; }

        GameInstance.Instance.SoundControl.UiSoundManager.Click.PlayMusic();

        // Stopping before blending restarts the clip from its start even if it is already playing.
        Animation.Stop(animationName);
        BlendAnimation(animationName);
    }

    public void SwingLevelFlagRandomlyDelayed()
    {
        string animationName = AnimationNameForLevelFlagSwing;
        if (animationName == string.Empty) { return; }

        // Delay and speed come from GetRandomScale with bounds 0 to 0.2 and 0.7 to 1, so several
        // flags swinging together fall out of step.
        BlendDelayedAnimation(animationName, GameInstance.Instance.GetRandomScale(0f, 0.2f), GameInstance.Instance.GetRandomScale(0.7f, 1f));
    }

    /// <summary>
    /// Returns 0 and logs when the clip is missing, which callers that derive delays receive as a
    /// zero length.
    /// </summary>
    public float GetClipLengthInS(string clipName)
    {
        AnimationClip Clip = Animation.GetClip(clipName);
        if (Clip == null)
        {
            Log.LoggerLT.Log("Failed to find Clip : " + clipName);

            return 0;
        }
        return Clip.length;
    }

    public void PlayAnimation(string clipName)
    {
        Animation.Play(clipName);
    }

    public void BlendAnimation(string clipName)
    {
        Animation.Blend(clipName);
    }

    public void BlendDelayedAnimation(string clipName)
    {
        // The length is converted to milliseconds, and dividing the random value by 2000 turns it
        // into seconds capped at half the clip; for a 1.5 s clip, length is 1500 and the delay
        // falls between 0 and about 0.75 s, played at speed 1.
        int length = (int)(GetClipLengthInS(clipName) * 1000.0f);
        float delayInS = GameInstance.Instance.RandomGenerator.Next(0, length) / 2000.0f;
        BlendDelayedAnimation(clipName, delayInS, 1f);
    }

    public void BlendDelayedAnimation(string clipName, float delayInS, float speed)
    {
        StartCoroutine(BlendDelayedAnimationCoroutine(clipName, delayInS, speed));
    }
    IEnumerator BlendDelayedAnimationCoroutine(string clipName, float delayInS, float speed)
    {
        // Counts down by frame time; a delay of zero or less blends on the first run with no
        // waiting frame.
        while (delayInS > 0)
        {
            delayInS -= Time.deltaTime;
            yield return 0;
        }

        Animation.Blend(clipName);
        // The speed is set after Blend so it applies to the state being blended in.
        Animation[clipName].speed = speed;
        yield return 0;
    }

    #region StageActorSpawnPosition
    /// <summary>
    /// Uses a random free unit of the prop matrix when there is one; otherwise falls back to a
    /// fixed box around the actor's position.
    /// </summary>
    public Vector3 GenRandomSpawnPosition___TEMP()
    {
        if (BoxConnector.PropMatrix != null)
        {
            Point randomUnit = BoxConnector.PropMatrix.GetRandomPropFreeUnit();
            return BoxConnector.PropMatrix.UnitIndexToRealPosition(randomUnit, base.gameObject.transform.position.y);
        }

        // Random.value lies in 0 to 1, so X ends in -6 to 6 and Z in 1 to 10 relative to the
        // actor; for example value 0.5 gives X 0 and Z 5.5, at the actor's height.
        float SpawnPosBoundary_X = UnityEngine.Random.value * 12; // 12 : Length of the Level
        float SpawnPosBoundary_Z = UnityEngine.Random.value * 9; // 9 : Width of the Level (Is Innlevel ? Something wrong : Fine)

        SpawnPosBoundary_X += -6.0f;
        ++SpawnPosBoundary_Z;

        Vector3 randPos = new Vector3(base.gameObject.transform.position.x + SpawnPosBoundary_X,
                                                                                base.gameObject.transform.position.y,
                                                                                base.gameObject.transform.position.z + SpawnPosBoundary_Z);
        return randPos;
    }
    #endregion

    /// <summary>
    /// Raised when swiping In the Actors
    /// </summary>
    public virtual void OnSwipeInBegin(ScreenType inScreen)
	{
		SwingLevelFlagRandomlyDelayed();
	}
	public virtual void OnSwipeInEnd(ScreenType inScreen)
	{

	}
	public virtual void OnSwipeOutBegin(ScreenType outScreen)
	{

	}
	public virtual void OnSwipeOutEnd(ScreenType outScreen)
	{

	}

	/// <summary>
	/// The switch only picks the handler; the picking sound plays afterwards for every type,
	/// including Anvil and unsupported types.
	/// </summary>
	public void OnPickingBoxHit(PickingHitBox hitBox, Vector3 hitPosition)
	{
		switch (hitBox.Type) {
		case PickingHitBox.PickingObjectType.LevelFlag:
			OnFlagClicked();
			break;
		case PickingHitBox.PickingObjectType.PvpInn:
			OnPvpInnClicked(hitBox, hitPosition);
			break;
		case PickingHitBox.PickingObjectType.Eyecandy1:
		case PickingHitBox.PickingObjectType.Eyecandy2:
		case PickingHitBox.PickingObjectType.Eyecandy3:
		case PickingHitBox.PickingObjectType.Eyecandy4:
		case PickingHitBox.PickingObjectType.Eyecandy5:
		case PickingHitBox.PickingObjectType.Eyecandy6:
		case PickingHitBox.PickingObjectType.Eyecandy7:
		case PickingHitBox.PickingObjectType.Eyecandy8:
		case PickingHitBox.PickingObjectType.Eyecandy9:
		case PickingHitBox.PickingObjectType.Eyecandy10:
			OnEyeCandyClicked (hitBox.Type, hitPosition);
			break;
		case PickingHitBox.PickingObjectType.Anvil:
			break;
		case PickingHitBox.PickingObjectType.UIButton1:
			OnUIButton1Clicked();
			break;
		case PickingHitBox.PickingObjectType.UIButton2:
			OnUIButton2Clicked();
			break;
		default:
			Log.LoggerLT.Error("[Level.Picking] unsupported picking type : " + hitBox.Type.ToString());
			break;
		}

		PlayPickingSound(hitBox.Type);
	}

	public void PlayPickingSound(PickingHitBox.PickingObjectType type)
	{
		SoundSourceAndVolume soundObj = null;
		// Types with no registered picking sound stay silent.
		if (soundControl.pickingSounds.TryGetValue (type, out soundObj)) {
			soundObj.sound.PlayMusicOneShot ();
		}
	}

	public void PlayPickingSoundAt(PickingHitBox.PickingObjectType type, Vector3 pos) {
		SoundSourceAndVolume soundObj = null;
		if ( soundControl.pickingSounds.TryGetValue (type, out soundObj) ) {
			soundObj.sound.PlayMusicOneShotAt (pos);
		}
	}

	/// <summary>
	/// The clip name joins the model name, "_HITBOX_" and the enum value's name.
	/// </summary>
	public virtual void OnEyeCandyClicked(PickingHitBox.PickingObjectType pickingObjType, Vector3 hitPosition) {
		string clipName = ModelName + "_HITBOX_" + pickingObjType;
		if (Animation [clipName] != null) {

			// When any clip is playing, this one is stopped and blended so it restarts on top of
			// the running animation; otherwise it is played directly.
			if (Animation.isPlaying) {
				Animation.Stop (clipName);
				BlendAnimation (clipName);
			} else {
				Animation.Play (clipName);
			}
		}
	}
    public virtual void OnUIButton1Clicked()
    {
        Log.LoggerLT.Log("[Level.Picking] UIButton1 : Not implemented");
    }

    public virtual void OnUIButton2Clicked()
    {
        Log.LoggerLT.Log("[Level.Picking] UIButton2 : Not implemented");
    }

    public virtual void OnFlagClicked()
	{
		Log.LoggerLT.Log("[Level.Picking] FlagClicked : Not implemented");
	}

    protected virtual void OnPvpInnClicked(PickingHitBox hitBox, Vector3 hitPosition)
    {
        
    }

    public virtual void OnFirstAppeared(ScreenType firstScreen)
	{
		PlayIdleAnimation(true);
	}

	public virtual void PlayIdleAnimation(bool isPlay)
	{
		// Nothing happens when the model has no stand clip; starting uses a small random delay and
		// speed so idle poses across levels do not move in sync.
		string clipName = ModelName + "_Basic_Stand_01";
		if (Animation[clipName] != null)
		{
            if (isPlay)
            {
                BlendDelayedAnimation(clipName, GameInstance.Instance.GetRandomScale(0f, 0.1f), GameInstance.Instance.GetRandomScale(0.7f, 1f));
            }
            else
            {
                Animation.Stop(clipName);
            }
		}
	}

    /// <summary>
    /// A prop added while the level is not rendered is hidden at once so it matches the level's
    /// current state.
    /// </summary>
    public void AddRenderedProp(GameObject obj)
    {
        if (!LvData.Status.IsLevelRendered)
        {
            obj.SetActive(false);
        }

        RenderedProps.Add(obj);
    }

    public void RemoveRenderedProp(GameObject obj)
    {
        RenderedProps.Remove(obj);
    }

    /// <summary>
    /// Expects EffectManager to have been created by InitEffectManager; tracked props are destroyed
    /// along with the level.
    /// </summary>
    void OnDestroy()
    {
		EffectManager.UnloadEffects ();

        for (int i = 0; i < RenderedProps.Count; ++i)
        {
            Object.Destroy(RenderedProps[i]);
        }

        RenderedProps.Clear();
    }

    /// <summary>
    /// Disables renderers instead of deactivating objects, then stops the idle clip and hides
    /// tracked props together with their Actor head events; TurnOnRendering is the mirror call.
    /// </summary>
    public void TurnOffRendering()
    {
        for(int i = 0; i < BaseModelObjects.Count; ++i)
        {
            GameObject eachObject = BaseModelObjects[i];
            if (eachObject.GetComponent<Renderer>() != null)
            {
                eachObject.GetComponent<Renderer>().enabled = false;
            }
        }

        if(TopFrameObject != null)
        {
            TopFrameObject.gameObject.GetComponent<Renderer>().enabled = false;
        }

        PlayIdleAnimation(false);
        CheckRenderedProps(false);
    }

    /// <summary>
    /// Destroyed or null entries are gathered during the loop and removed afterwards, so the list
    /// is not changed while it is being walked.
    /// </summary>
    void CheckRenderedProps(bool flag)
    {
        List<GameObject> RenderedPropsRemoved = new List<GameObject>();
        for (int i = 0; i < RenderedProps.Count; ++i)
        {
            GameObject eachObject = RenderedProps[i];
            if(eachObject != null)
            {
                eachObject.gameObject.SetActive(flag);
                Actor actor = eachObject.GetComponent<Actor>();
                if(actor != null)
                {
                    actor.TavernHeadEvent.SetVisibility(flag);
                }
            }
            else
            {
                RenderedPropsRemoved.Add(eachObject);
            }
        }

        RenderedProps.RemoveAll(x => RenderedPropsRemoved.Contains(x));
    }

    public void TurnOnRendering()
    {
        for (int i = 0; i < BaseModelObjects.Count; ++i)
        {
            GameObject eachObject = BaseModelObjects[i];
            if (eachObject.GetComponent<Renderer>() != null)
            {
                eachObject.GetComponent<Renderer>().enabled = true;
            }
        }
        
        if (TopFrameObject != null)
        {
            TopFrameObject.gameObject.GetComponent<Renderer>().enabled = true;
        }
        
        PlayIdleAnimation(true);
        CheckRenderedProps(true);

    }
	public virtual void OnActorAdded(HeroActor heroActor, bool isEventHero)
	{

	}
	public virtual void InitilizeEvent(List<HeroData> eventHeroes)
	{
	}

	public virtual void FinalizeEvent()
	{
	}

    public virtual void CreateRestoreEffectForAllHeroFromDisappearance()
    {
    }

    /// <summary>
    /// Moves the hero to the position the camera cannot see, stops its tactics and destroys its
    /// attachments.
    /// </summary>
    public void HideAndStopHero(HeroActor actor)
    {
        actor.moveControl.SetPosition(ClientConstants.CameraInvisiblePosition);
        actor.HeroData.StopTactics();
        actor.DestroyAllAttachments();
    }

    public void ActorSound_Effect_Main(AudioClip sound)
    {
        if (sound == null)
            return;

        SoundSource soundSource = GameInstance.Instance.SoundControl.effectSoundManager.InitEffectSoundSource(soundControl.soundEffectObject, sound);
        // The clip's own volume is scaled by this level's sound volume before playing at the
        // actor's position.
        soundSource.SetVolume(soundSource.GetVolume() * soundControl.soundVolume);

        soundSource.PlayMusicAt(transform.position);
    }

    /// <summary>
    /// The base reports unlocked; subclasses override this to report a locked level.
    /// </summary>
    public virtual bool IsLevelLocked
    {
        get { return false; }
    }
}
