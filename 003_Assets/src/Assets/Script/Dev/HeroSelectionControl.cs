/*
 * Picks a hero to test, working without being a MonoBehaviour, so every coroutine is started
 * through the CharacterSkillControl passed in. At construction it copies and sorts the hero spec
 * list and begins adding a level to the player's level manager. Selecting a spec creates hero data
 * with an actor, waits for the actor, then places it in that level. The HeroData property is what
 * the skill helper and the fire button read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using Inn.Base.Common;

using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.PacketInfo;

public class HeroSelectionControl {

	public HeroSelectionControl(CharacterSkillControl control) {
		skillControl = control;

		ShowActorList = false;
		heroSpecList = new List<HeroSpec>(GameInstance.Instance.HeroSpec.HeroList);
		// Sorted by ActorName with string.CompareTo, so buttons appear in alphabetical order of
		// actor name.
		heroSpecList.Sort(delegate(HeroSpec x, HeroSpec y) {
			return x.ActorName.CompareTo(y.ActorName);
		});

		dataManager = HeroDataManager.Create();
		// The level is added asynchronously, so lvData's status and rendering are set only after
		// this coroutine resumes.
		skillControl.StartCoroutine(CreateLevelActor());
	}

	CharacterSkillControl skillControl;

	string actorName = "Select Actor Name";
	List<HeroSpec> heroSpecList;
	HeroSpec selectedHeroSpec;
	HeroDataManager dataManager;
	LevelData lvData;
	Action onSkillSelected;

	public bool ShowActorList { get; private set; }
	
	public HeroData HeroData { get; private set; }

	public void ShowActorNameAndButton() {
		GUI.TextArea(new Rect(0, 0, 200, 22), actorName);

		if (GUI.Button(new Rect(200, 0, 100, 22), "Select")) {
			if(ShowActorList)
				ShowActorList = false;
			else
				ShowActorList = true;
		}
	}

	Vector2 ScrollPosition = Vector2.zero;

	public void ShowActorListGUI() {
		int ListWidth = 500; 
		int ListHeight = 22; 
		
		ScrollPosition = GUI.BeginScrollView(new Rect(0, 22, ListWidth, Screen.height), ScrollPosition, new Rect(0, 0, ListWidth, heroSpecList.Count * ListHeight));
		// This changes the shared skin's button style, so later buttons drawn with GUI.skin also
		// align left.
		GUI.skin.button.alignment = TextAnchor.MiddleLeft;
		for (int i = 0; i < heroSpecList.Count; i++) {
			HeroSpec heroSpec = heroSpecList[i];

			// The name is left-aligned in 30 characters, then an empty string padded to 20 spaces,
			// then the unique name; "Knight" gives "Knight" plus 24 spaces, " | ", 20 spaces, " "
			// and the unique name.
			string buttonName = String.Format("{0,-30} | {1,20} {2}", heroSpec.ActorName, string.Empty, heroSpec.UniqueName);			
			if (GUI.Button(new Rect(0, (ListHeight * i), ListWidth, ListHeight), buttonName)) {
				SelectHero(heroSpec);
				if(onSkillSelected != null)
					onSkillSelected();
				ShowActorList = false;
			}
		}
		GUI.EndScrollView();
	}

	public void Set_OnSkillSelected(Action action) {
		onSkillSelected = action;
	}

	void SelectHero(HeroSpec hero) {
		// Only picking a different spec destroys the existing actor.
		if(selectedHeroSpec != hero && HeroData != null) {
			ClearActor();
		}

		selectedHeroSpec = hero;
		actorName = hero.ActorName;
		skillControl.StartCoroutine(CreateHero(hero));
	}

	void ClearActor() {
		UnityEngine.Object.Destroy(HeroData.Actor.gameObject);
		HeroData = null;
	}

	IEnumerator CreateHero(HeroSpec hero) {
		HeroData = dataManager.CreateHeroDataWithActor(hero.UniqueName, ClientConstants.GenerateTempID()
			, 1, 0, 0
			, 0
			, null, false
			, hero.ExplorationPoint
			, hero.BlacksmithPoint
			, hero.CookPoint
			, hero.AlchemyPoint
			, hero.BuildPoint
		);
		
		yield return skillControl.StartCoroutine(dataManager.WaitForActorCreationgDone(HeroData));
		
		// HeroData can become null while waiting, and the actor is placed only if it is still set.
		if(HeroData != null)
			SetFakeLevel(HeroData.Actor);
	}
	
	IEnumerator CreateLevelActor() {
		var lvSpec = GameInstance.Instance.LevelSpec.FindByName("InfiniteDungeon_05");
		lvData = new LevelData() {
			InstanceID = ClientConstants.GenerateTempID(),
			Spec = lvSpec
		};
		
		// Status flags and mesh removal wait until the level has been added at index 0.
		yield return skillControl.StartCoroutine(GameInstance.Instance.PlayerData.LevelManager.AddLevelDataAt(lvData, 0));
		lvData.Status.SetIsLevelRendered(true);
		lvData.Status.SetIsMainCamVisible(true);
		// Destroying only the MeshRenderer components hides the level geometry while its objects
		// and positions remain.
		TurnOffLevelMesh(lvData.LvRendering);
	}

	void SetFakeLevel(HeroActor heroActor) {
		lvData.AddActor(heroActor, ActorFoeType.Ally);
		Vector3 pos = lvData.LvRendering.transform.position;
		// The hero stands 24 units along z from the level's origin, with zero rotation.
		pos.z += 24f;
		heroActor.SetPosition(pos);
		heroActor.transform.rotation = Quaternion.Euler(Vector3.zero);
	}

	void TurnOffLevelMesh(LevelActor actor) {
		foreach(MeshRenderer mr in actor.gameObject.GetComponentsInChildren<MeshRenderer>()) {
			UnityEngine.Object.Destroy(mr);
		}
	}
}
