/*
 * Shows one of five mastery point values for a hero, with a matching icon, inside a group object
 * that can be switched on and off. SetMasetryType must be called before SetHero. Until then the
 * type stays ParamType.MAX, and SetHero hides the group. Show hides the group instead whenever the
 * linked state label reports an abnormal state.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class HeroMasteryPointLabelControl : MonoBehaviour
{
		public GameObject MasteryPointGroup;
		public UISprite Icon;
		public UILabel MasteryPointLabel;
		public HeroStateLabelControl StateLabel;

		private ParamType masteryType = ParamType.MAX;

		public void Show ()
		{
				if (StateLabel.HasAbnormalState) {
						Hide ();
						return;
				}
				MasteryPointGroup.SetActive (true);
		}

		public void Hide ()
		{
				MasteryPointGroup.SetActive (false);
		}

		public void SetMasetryType (ParamType type)
		{
				masteryType = type;
		}

		public void SetHero (HeroData hero)
		{
				// Show runs before the switch, so in the abnormal-state case the text and icon are
				// still rewritten while the group stays hidden.
				Show ();
				switch (masteryType) {
				case ParamType.Alchemy:
						// The (int) cast drops any fractional part of the point value before it
						// becomes text.
						MasteryPointLabel.text = ((int)hero.Parameters.AlchemyPoint ()).ToString ();
						Icon.spriteName = "ui_img_mastery_alchemy";
						break;
				case ParamType.Blacksmith:
						MasteryPointLabel.text = ((int)hero.Parameters.BlacksmithPoint ()).ToString ();
						Icon.spriteName = "ui_img_mastery_blacksmith";
						break;
				case ParamType.Build:
						MasteryPointLabel.text = ((int)hero.Parameters.BuildPoint ()).ToString ();
						Icon.spriteName = "ui_img_mastery_build";
						break;
				case ParamType.Cook:
						MasteryPointLabel.text = ((int)hero.Parameters.CookPoint ()).ToString ();
						Icon.spriteName = "ui_img_mastery_cook";
						break;
				case ParamType.Exploration:
						MasteryPointLabel.text = ((int)hero.Parameters.ExplorationPoint ()).ToString ();
						Icon.spriteName = "ui_img_mastery_exploration";
						break;
				default:
						Hide ();
						break;
				}
		}
}
