/*
 * Thin view component that writes a description string into its assigned label.
 */
using UnityEngine;

public class ReactSkillDescription : MonoBehaviour {
	public UILabel Label;

	public void SetText(string text){
		Label.text = text;
	}
}
