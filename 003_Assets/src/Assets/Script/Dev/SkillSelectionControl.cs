/*
 * Draws the second GUI row, which toggles a list of the current hero's active skills and records
 * the SkillSpec clicked. It reads the skills through HeroSelectionControl, so the list depends on
 * HeroData being set, which CharacterSkillControl checks before calling in.
 */
using UnityEngine;
using System.Collections.Generic;
using Inn.Base.Common;

using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.PacketInfo;

public class SkillSelectionControl {
	HeroSelectionControl heroControl;

	string skillName;
	public bool ShowSkillList { get; private set; }
	public SkillSpec SelectedSkillSpec { get; private set; }

	public SkillSelectionControl(HeroSelectionControl control) {
		// InitSkillName also serves as the hero selection callback, resetting the label, closing
		// the list and clearing the selected skill.
		InitSkillName();
		heroControl = control;
	}

	public void InitSkillName() {
		skillName = "Insert Skill Name";
		ShowSkillList = false;
		SelectedSkillSpec = null;
	}

	public void ShowSkillNameAndButton() {
		GUI.TextArea(new Rect(0, 22, 200, 22), skillName);

		if (GUI.Button(new Rect(200, 22, 100, 22), "Select")) {
			if(ShowSkillList)
				ShowSkillList = false;
			else
				ShowSkillList = true; 
		}
	}

	Vector2 ScrollPosition = Vector2.zero;

	public void ShowSkillListGUI() {
		List<SkillSpec> skillList = heroControl.HeroData.HeroSkill.ActiveSkills;

		int ListWidth = 200; 
		int ListHeight = 22;
		
		// The list starts at y=44, below the two 22 px rows for hero and skill.
		ScrollPosition = GUI.BeginScrollView(new Rect(0, 44, ListWidth, Screen.height), ScrollPosition, new Rect(0, 0, ListWidth, skillList.Count * ListHeight));
		for (int i = 0; i < skillList.Count; i++) {
			// A null entry is skipped but keeps its slot, since button y uses i, so a gap is left
			// in the list.
			if(skillList[i] == null)
				continue;

			if (GUI.Button(new Rect(0, (ListHeight * i), ListWidth, ListHeight), skillList[i].SkillName)) {
				SelectSkill(skillList[i]);
				ShowSkillList = false;
			}
		}
		GUI.EndScrollView();
	}

	void SelectSkill(SkillSpec skill) {
		SelectedSkillSpec = skill;
		skillName = skill.SkillName;
	}
}
