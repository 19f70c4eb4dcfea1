/*
 * Stacks description rows. Each Add creates a row prefab under this object and moves it down one
 * row height for every row already added. It then grows the background and moves the skill-type
 * group down by that same height. Changes only accumulate: rows are never removed and the window
 * never shrinks.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReactSkillExtensionControl : MonoBehaviour {
	private const int descLabelHeight = 30;
	public UISprite WindowBg;
	
	private List<ReactSkillDescription> descList = new List<ReactSkillDescription>();
	public GameObject SkillTypeDescGroup;
	
	public void Add(string text){
		ReactSkillDescription desc = CommonProcedure.CreateInstanceUnder<ReactSkillDescription>(gameObject, "UI2/Window/J06.ReactSkillDescription");
		CommonProcedure.SetParent(gameObject,desc.gameObject);
		Vector3 tmpPos = desc.transform.localPosition;
		// The count is read before the new row is added, so rows land at y = 0, -30, -60 and so
		// on.
		tmpPos.y = -(descList.Count*descLabelHeight);
		desc.transform.localPosition = tmpPos;
		desc.transform.localScale = Vector3.one;
		desc.SetText(text);
		descList.Add(desc);
		AdjustBGSize();
		AdjustSkillTypeDescPosition();
	}

	
	void AdjustSkillTypeDescPosition()
	{
		Vector3 pos = SkillTypeDescGroup.transform.localPosition;
		pos.y-= descLabelHeight;
		SkillTypeDescGroup.transform.localPosition = pos;
	}
	
	void AdjustBGSize(){
		WindowBg.height += descLabelHeight;
	}
}
