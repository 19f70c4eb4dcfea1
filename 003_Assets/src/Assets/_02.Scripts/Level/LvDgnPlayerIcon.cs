/*
 * Holds references to a face sprite, a level label and a fame progress bar for other code to fill
 * in; it has no behaviour of its own.
 */
using UnityEngine;

public class LvDgnPlayerIcon : MonoBehaviour
{

	//================================================================
	// [Members]

	//================================================================

	//================================================================
	// [Properties]

    public UISprite FaceSprite;
    public UILabel LevelLabel;
    public UIProgressBar FameProgressBar;

	//================================================================
	// [Functions]
}
