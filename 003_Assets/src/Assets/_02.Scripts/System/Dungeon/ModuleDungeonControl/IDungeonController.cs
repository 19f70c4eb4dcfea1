using UnityEngine;

namespace Assets._02.Scripts.System.Dungeon.ModuleDungeonControl
{
    /// <summary>
    /// A dungeon being played (scenario, weekly, guerrilla, advent, arena ...), as the actors and the UI reach it.
    /// </summary>
    public interface IDungeonController
    {
        ModuleDungeonUIController GetUIController();

        /// <summary>
        /// Gives callers the controller as a Unity component rather than through this interface.
        /// </summary>
        MonoBehaviour GetMonoBehaviour();

        void ResetDeathFlag(bool fromRebirth);

        void SendReturnToInnInfo();

        void OpenRewardPopUp();
    }
}
