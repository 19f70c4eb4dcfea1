/*
 * Shows a hero's value for the chosen sort parameter, which is one of five mastery points or five
 * combat stats, with a matching icon. It also turns on a glow when the hero's mastery kind matches
 * that parameter. SetSortType must come before SetHero. SetHero stores the hero, runs Show, then
 * fills the label and icon. Showing the group clears the linked state label. An unhandled sort
 * type hides the group and has the state label update its action type again.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class HeroSortTargetPointLabelControl : MonoBehaviour
{
		public GameObject SortTargetGroup;
		public GameObject SortTargetGlow;
		public UISprite SortTargetIcon;
		public UILabel SortTargetPointLabel;
		public HeroStateLabelControl StateLabel;
		public StandardIconHandler BaseIcon;

		private HeroData targetHero;
		private ParamType sortType = ParamType.MAX;

		public void Show ()
		{
				// && binds tighter than ||, so the group hides in three cases: the base icon color
				// is inactive while the state label has text, no sort type was set (MAX), or no
				// hero has been given.
				if (!BaseIcon.IsButtonColorActive && StateLabel.StateLabel.text != string.Empty || sortType == ParamType.MAX || targetHero == null) {
						Hide ();
						return;
				}


				SortTargetGroup.SetActive (true);
				// Once the sort value is visible the state label is emptied; only
				// HideSelfAndCheckStateLabel asks it to update again.
				StateLabel.ClearStateLabel ();
				if (HasSuitableMasteryType ()) {
						SortTargetGlow.SetActive (true);
				} else {
						SortTargetGlow.SetActive (false);
				}
		}

		/// <summary>
		/// Compares the hero spec's mastery kind with the sort parameter; MASTERY_CONISIDER pairs
		/// with ParamType.Build, and any other kind or mismatch returns false.
		/// </summary>
		private bool HasSuitableMasteryType ()
		{
				switch (targetHero.HeroSpec.HeroMasteryType) {
				case HeroMasteryType.MASTERY_ALCHEMY:
						if (sortType == ParamType.Alchemy) {
								return true;
						}
						break;
				case HeroMasteryType.MASTERY_BLACKSMITH:
						if (sortType == ParamType.Blacksmith) {
								return true;
						}
						break;
				case HeroMasteryType.MASTERY_COOK:
						if (sortType == ParamType.Cook) {
								return true;
						}
						break;
				case HeroMasteryType.MASTERY_CONISIDER:
						if (sortType == ParamType.Build) {
								return true;
						}
						break;
				case HeroMasteryType.MASTERY_EXPLORATION:
						if (sortType == ParamType.Exploration) {
								return true;
						}
						break;
				}
				return false;
		}

		public void HideSelfAndCheckStateLabel ()
		{
				Hide ();
				StateLabel.UpdateActionType ();
		}

		public void Hide ()
		{
				SortTargetGroup.SetActive (false);
				SortTargetGlow.SetActive (false);
		}

		public void SetSortType (ParamType type)
		{
				sortType = type;
		}

		public void SetHero (HeroData hero)
		{
				// Assigned before Show, because Show hides the group when targetHero is null.
				targetHero = hero;
				Show ();
				switch (sortType) {
				case ParamType.Alchemy:
						SortTargetPointLabel.text = ((int)hero.Parameters.AlchemyPoint ()).ToString ();
						SortTargetIcon.spriteName = "ui_img_mastery_alchemy";
						break;
				case ParamType.Blacksmith:
						SortTargetPointLabel.text = ((int)hero.Parameters.BlacksmithPoint ()).ToString ();
						SortTargetIcon.spriteName = "ui_img_mastery_blacksmith";
						break;
				case ParamType.Build:
						SortTargetPointLabel.text = ((int)hero.Parameters.BuildPoint ()).ToString ();
						SortTargetIcon.spriteName = "ui_img_mastery_build";
						break;
				case ParamType.Cook:
						SortTargetPointLabel.text = ((int)hero.Parameters.CookPoint ()).ToString ();
						SortTargetIcon.spriteName = "ui_img_mastery_cook";
						break;
				case ParamType.Exploration:
						SortTargetPointLabel.text = ((int)hero.Parameters.ExplorationPoint ()).ToString ();
						SortTargetIcon.spriteName = "ui_img_mastery_exploration";
						break;
				case ParamType.ATK:
						// The physical and magic attack cases differ only in the HeroType
						// argument; the defence cases below follow the same pattern.
						SortTargetPointLabel.text = ((int)hero.Parameters.Attack (false, HeroType.Physical)).ToString ();
						SortTargetIcon.spriteName = "ui_img_working_atk";
						break;
				case ParamType.MAK:
						SortTargetPointLabel.text = ((int)hero.Parameters.Attack (false, Inn.Network.API.Definitions.Types.HeroType.MAGIC)).ToString ();
						SortTargetIcon.spriteName = "ui_img_working_matk";
						break;
				case ParamType.DEF:
						SortTargetPointLabel.text = ((int)hero.Parameters.Defence (false, HeroType.Physical)).ToString ();
						SortTargetIcon.spriteName = "ui_img_working_def";
						break;
				case ParamType.MDF:
						SortTargetPointLabel.text = ((int)hero.Parameters.Defence (false, Inn.Network.API.Definitions.Types.HeroType.MAGIC)).ToString ();
						SortTargetIcon.spriteName = "ui_img_working_mdef";
						break;
				case ParamType.MaxHP:
						SortTargetPointLabel.text = ((int)hero.Parameters.MaxHP ()).ToString ();
						SortTargetIcon.spriteName = "ui_img_working_hp";
						break;
				default:
						// Reached for MAX and every parameter not listed above.
						HideSelfAndCheckStateLabel ();
						break;
				}
		}
}
