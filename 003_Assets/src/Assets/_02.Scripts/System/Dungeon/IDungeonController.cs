using UnityEngine;

namespace Assets._02.Scripts.System.Dungeon.ModuleDungeonControl
{
	public interface IDungeonController
	{
		ModuleDungeonUIController GetUIController();
		MonoBehaviour GetMonoBehaviour();
	}
}
