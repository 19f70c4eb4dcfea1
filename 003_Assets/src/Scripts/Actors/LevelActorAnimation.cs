/*
 * Runs a two-phase open/close clip sequence on its owner through a coroutine, exposing progress in
 * State (Ready, Starting, Started, Terminating, then Ready again). After the opening clip ends, it
 * holds either for a fixed time or, in custom mode, until RequestCustomClose is set.
 * RequestCustomOpen during closing restarts the sequence, which lets a caller reopen a door
 * without waiting for it to close.
 */
using UnityEngine;
using System.Collections;

public class LevelActorAnimation
{
	public LevelActor Owner;
	private string StartingClipName;
	private string TerminatingClipName;
	public float StartedDurationInS;
	public bool IsCustomTermination;
	public bool RequestCustomClose;
	public bool RequestCustomOpen;

	public OpenState State;

	public enum OpenState
	{
		Ready,
		Starting,
		Started,
		Terminating
	}

	public static LevelActorAnimation Create(LevelActor owner, string startingClipName, string terminatingClipName)
	{
		// With no duration given, the hold time is 0, so closing starts right after the opening
		// clip finishes.
		return Create(owner, startingClipName, terminatingClipName, 0f);
	}

	public static LevelActorAnimation Create(LevelActor owner, string startingClipName, string terminatingClipName, float startedDurationInS)
	{
		LevelActorAnimation doorAnim = new LevelActorAnimation();
		doorAnim.Owner = owner;
		doorAnim.StartingClipName = startingClipName;
		doorAnim.TerminatingClipName = terminatingClipName;
		doorAnim.StartedDurationInS = startedDurationInS;
		doorAnim.IsCustomTermination = false;
		doorAnim.RequestCustomClose = false;
		doorAnim.RequestCustomOpen = false;
		doorAnim.State = OpenState.Ready;
		
		return doorAnim;
	}

	public static LevelActorAnimation Create(LevelActor owner, string startingClipName, string terminatingClipName, bool isCustomTermination)
	{
		LevelActorAnimation doorAnim = new LevelActorAnimation();
		doorAnim.Owner = owner;
		doorAnim.StartingClipName = startingClipName;
		doorAnim.TerminatingClipName = terminatingClipName;
		// Hold time is float.MaxValue, so when isCustomTermination is false the timed hold
		// practically never ends.
		doorAnim.StartedDurationInS = float.MaxValue;
		doorAnim.IsCustomTermination = isCustomTermination;
		doorAnim.RequestCustomClose = false;
		doorAnim.RequestCustomOpen = false;
		doorAnim.State = OpenState.Ready;

		return doorAnim;
	}

	public void Start()
	{
		Owner.StartCoroutine(AnimationCoroutine());
	}

	IEnumerator AnimationCoroutine()
	{
		if (Owner == null) { yield break; }

		// Clearing both requests here means a restart triggered by RequestCustomOpen begins with
		// clean flags.
		RequestCustomClose = false;
		RequestCustomOpen = false;

		Owner.BlendAnimation(StartingClipName);
		if (Owner.LvData.Status.IsMainCamVisible)
		{
			Owner.soundControl.soundDoorOpen.sound.PlayMusicOneShot();
		}
		State = OpenState.Starting;

		// One frame passes before IsPlaying is polled so the blend started above is seen as
		// playing.
		yield return 0;
		while (Owner.GetComponent<Animation>().IsPlaying(StartingClipName))
		{
			if (Owner == null) { yield break; }

			yield return 0;
		}

		State = OpenState.Started;

		if (IsCustomTermination)
		{
			while (!RequestCustomClose)
			{
				yield return 0;
			}
		}
		else
		{
			float openedRemainInS = StartedDurationInS;
			while (openedRemainInS > 0)
			{
				if (Owner == null) { yield break; }

				openedRemainInS -= Time.deltaTime;
				yield return 0;
			}
		}

		if (Owner == null) { yield break; }

		State = OpenState.Terminating;

		// Dirty option, just to prevent user's eye-hurt
		yield return new WaitForSeconds(0.1f);
		// A reopen request made during the short pause starts a new coroutine and ends this one,
		// so the closing clip is skipped.
		if (RequestCustomOpen)
		{
			Start();
			yield break;
		}

		Owner.BlendAnimation(TerminatingClipName);
		if (Owner.LvData.Status.IsMainCamVisible)
		{
			Owner.soundControl.soundDoorClose.sound.PlayMusicOneShot();
		}

		yield return 0;
		while (Owner.GetComponent<Animation>().IsPlaying(TerminatingClipName))
		{
			if (Owner == null) { yield break; }

			// A reopen request during the closing clip starts a new sequence from the opening
			// clip.
			if (RequestCustomOpen)
			{
				Start();
				yield break;
			}

			yield return 0;
		}

		State = OpenState.Ready;

		yield return 0;
	}
}
