/*
 * Looks each frame for HeroActor objects in the scene. When exactly one exists, it gives that
 * actor an empty LevelData marked as rendered and main-camera visible, then lists the clips of its
 * Animation component as buttons that play the clip when clicked. With zero actors or several, it
 * shows one of two centered red messages instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CharacaterAnimationControl : MonoBehaviour {
	HeroActor TargetHeroActor;
	List<string> AnimationNames = new List<string>();
	/// <summary>
	/// Holds the actor count from the latest Update, which OnGUI reads to choose which warning to
	/// show.
	/// </summary>
	int SetCount;

	void Update() {
		UnityEngine.Object[] HeroActorObjects = UnityEngine.Object.FindObjectsOfType(typeof(HeroActor));
		SetCount = HeroActorObjects.Length;
		if(SetCount == 1) {
			HeroActor instance = HeroActorObjects[0] as HeroActor;
			// Returns early for the same actor, so the fake level and clip list are built only
			// once for each newly found actor.
			if(instance == TargetHeroActor)
				return;
			TargetHeroActor = instance;

			SetFakeLevel(TargetHeroActor);
			SetAnimationList(TargetHeroActor);
		} else {
			// Clearing the target means that if one actor later becomes the only one again, it is
			// set up again from scratch.
			TargetHeroActor = null;
		}
	}

	void SetFakeLevel(HeroActor heroActor) {
		LevelData FakeLevel = new LevelData();
		heroActor.SetContainingLevel(FakeLevel);
		heroActor.ContainingLevel.Status.SetIsLevelRendered(true);
		heroActor.ContainingLevel.Status.SetIsMainCamVisible(true);
	}

	void SetAnimationList(HeroActor heroActor) {
		AnimationNames.Clear();

		Animation animation = heroActor.GetComponent<Animation>();
		// Iterating an Animation yields one AnimationState per clip, whose name is what Play
		// accepts later.
		foreach (AnimationState state in animation) {
			AnimationNames.Add(state.name);
		}
	}

	Vector2 ScrollPosition = Vector2.zero;

	void OnGUI() {
		if(TargetHeroActor == null) {
			// These are half the screen size, so the 800x200 box is centered: on 1920x1080 it
			// starts at x=960-400=560, y=540-100=440.
			int ScreenWidth = Screen.width/2;
			int ScreenHeight = Screen.height/2;
			int BoxWidth = 800;
			int BoxHeight = 200;

			if(SetCount == 0) {
				GUI.Box(new Rect(ScreenWidth - BoxWidth/2, ScreenHeight - BoxHeight/2, BoxWidth, BoxHeight), "캐릭터 넣으삼!", WrongCharacterCountStyle());
			} else {
				GUI.Box(new Rect(ScreenWidth - BoxWidth/2, ScreenHeight - BoxHeight/2, BoxWidth, BoxHeight), "캐릭터 하나만 넣으삼!", WrongCharacterCountStyle());
			}
		} else {	
			ShowAnimationButtons();	
		}
	}

	/// <summary>
	/// A new style is built on every call, which means every OnGUI pass while no single actor is
	/// set.
	/// </summary>
	GUIStyle WrongCharacterCountStyle() {
		return new GUIStyle() {
			alignment = TextAnchor.MiddleCenter,
			fontSize = 50,
			normal = { textColor = Color.red }
		};
	}

	void ShowAnimationButtons() {
		int ListWidth = 200;
		int ListHeight = 30;
		int Index = 0;

		// Each row takes 30 px plus a 4 px gap, so 10 clips give content 340 px tall inside a view
		// 200 px wide and as tall as the screen.
		ScrollPosition = GUI.BeginScrollView(new Rect(0, 0, ListWidth, Screen.height), ScrollPosition, new Rect(0, 0, ListWidth, AnimationNames.Count * (ListHeight + 4)));

		foreach(string Name in AnimationNames) {
			if (GUI.Button(new Rect(0, (ListHeight + 4) * Index, ListWidth, ListHeight), Name)) {
				PlayAnimation(Name);
			}
			Index++;
		}

		GUI.EndScrollView();
	}

	void PlayAnimation(string aniName) {
		Animation animation = TargetHeroActor.GetComponent<Animation>();
		animation.Play(aniName);
	}
}
