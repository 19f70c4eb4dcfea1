/*
 * Loads the player level table from PlayerExpSpec_Data and keeps its rows in file order. It
 * appends each row's Exp to LevelUpExp.ExpTable and sets MaxLevel to the row count.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Spec;

public class PlayerLevelSpecManager
{
  public SpecLoader<PlayerLevelSpec> specManager;
  public int MaxLevel;
  private List<PlayerLevelSpec> specList = new List<PlayerLevelSpec>();
  public PlayerLevelExpSpec LevelUpExp = new PlayerLevelExpSpec();

  public static PlayerLevelSpecManager Create()
  {
    PlayerLevelSpecManager playerLevelSpecManager = new PlayerLevelSpecManager();
    playerLevelSpecManager.specManager = new SpecLoader<PlayerLevelSpec>("PlayerExpSpec_Data");
    playerLevelSpecManager.Init();
    return playerLevelSpecManager;
  }

  private void Init()
  {
    this.specList = this.specManager.GetAllSpecList();
    List<long> expTable = this.LevelUpExp.ExpTable;
    for (int index = 0; index < this.specList.Count; ++index)
    {
      PlayerLevelSpec playerLevelSpec = this.specList[index];
      expTable.Add((long) playerLevelSpec.Exp);
    }
    this.MaxLevel = this.specList.Count;
  }

  public PlayerLevelSpec Find(int level)
  {
    // Row order is taken as level order, so level 1 is row 0. Levels outside 1 to MaxLevel give
    // null.
    if (level > 0 && this.specList.Count > 0 && level <= this.specList.Count)
      return this.specList[level - 1];
    return (PlayerLevelSpec) null;
  }

  public PlayerLevelSpec GetPlayerLevelSpec(int playerLevel)
  {
    // Reads rows through the global instance's loader rather than this object's list. It clamps
    // levels above MaxLevel to the last row, and the level must be at least 1.
    List<PlayerLevelSpec> allSpecList = GameInstance.Instance.PlayerLevelSpec.specManager.GetAllSpecList();
    if (playerLevel > this.MaxLevel)
      return allSpecList[this.MaxLevel - 1];
    return allSpecList[playerLevel - 1];
  }
}
