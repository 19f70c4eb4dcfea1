using UnityEngine;

/// <summary>
/// What the client keeps on the device for the signed-in player: the new marks of heroes, equipment and quests.
/// </summary>
public class LocalStorageDataManager
{
    public NewMarkLocalStorage<long> NewHeroStroage { get; private set; }

    public NewMarkLocalStorage<long> NewEquipmentStorage { get; private set; }

    public NewMarkLocalStorage<int> NewQuestStorage { get; private set; }

    public LocalStorageDataManager()
    {
        Create(0);
    }

    private void Create(long userID)
    {
        string prefix = Application.persistentDataPath + "/";
        NewHeroStroage = new NewMarkLocalStorage<long>(prefix + string.Format("new_hero_{0}.dat", userID));
        NewEquipmentStorage = new NewMarkLocalStorage<long>(prefix + string.Format("new_equipment_{0}.dat", userID));
        NewQuestStorage = new NewMarkLocalStorage<int>(prefix + string.Format("new_quest_{0}.dat", userID));
    }

    /// <summary>
    /// Reads the signed-in player's storage.
    /// </summary>
    public void Load()
    {
        Create(GameInstance.Instance.PlayerData.AccountData.UserID);

        NewHeroStroage.Load();
        NewEquipmentStorage.Load();
        NewQuestStorage.Load();
    }
}
