/*
 * Sets up a skill test scene and draws a stacked GUI: pick a hero, then one of its active skills,
 * then a fire button that makes the hero use that skill. It owns both selection helpers and serves
 * as the MonoBehaviour their coroutines run on.
 */
using UnityEngine;

public class CharacterSkillControl : MonoBehaviour {
	HeroSelectionControl heroControl;
	SkillSelectionControl skillControl;

	void Awake() {
		GameInstance.InitializeForSkillTest();

		heroControl = new HeroSelectionControl(this);
		skillControl = new SkillSelectionControl(heroControl);
		// Choosing a hero calls InitSkillName, so a skill picked for the previous hero is cleared.
		heroControl.Set_OnSkillSelected(skillControl.InitSkillName);
	}

	/// <summary>
	/// An open list draws and returns early, so the rows below it stay hidden until that list
	/// closes.
	/// </summary>
	void OnGUI() {
		heroControl.ShowActorNameAndButton();
		
		if(heroControl.ShowActorList)  {
			heroControl.ShowActorListGUI();
			return;
		}

		if(heroControl.HeroData == null)
			return;

		skillControl.ShowSkillNameAndButton();
		
		if(skillControl.ShowSkillList) {
			skillControl.ShowSkillListGUI();
			return;
		}

		if(skillControl.SelectedSkillSpec == null)
			return;

		ShowFireButton();
	}

	void ShowFireButton() {
		if (GUI.Button(new Rect(0, 44, 200, 22), this.name)) {
			heroControl.HeroData.Actor.actionControl.UseSkill(skillControl.SelectedSkillSpec);
		}
	}
}
