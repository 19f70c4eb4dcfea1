using UnityEngine;

// Holds the tutorial's click converters (objects that pass a tap on the shield to what is under it).
public class UiWinTutorialClickConverterManager : MonoBehaviour
{
}
