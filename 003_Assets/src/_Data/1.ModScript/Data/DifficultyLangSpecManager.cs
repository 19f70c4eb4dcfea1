/*
 * Loads difficulty label rows from a named spec file and returns the label for a difficulty in the
 * account's current language. Create builds the loader first, then runs Init, which puts the
 * loaded rows into a dictionary keyed by difficulty; Contains and FindByDifficulty only read that
 * dictionary. The language is read from the global player account on every lookup, so a language
 * change takes effect without rebuilding the manager.
 */
using System;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Log;
using Inn.Network.API.Definitions.Types;

public class DifficultyLangSpecManager
{
  public SpecLoader<DifficultyLangSpec> SpecManager;
  private string SpecFileName;
  /// <summary>
  /// Holds only the first row for each difficulty; later rows with the same difficulty are logged
  /// and left out, though they stay in NameLangList.
  /// </summary>
  public Dictionary<DifficultyType, DifficultyLangSpec> NameLangMap = new Dictionary<DifficultyType, DifficultyLangSpec>();
  public List<DifficultyLangSpec> NameLangList = new List<DifficultyLangSpec>();

  public static DifficultyLangSpecManager Create(string specFileName)
  {
    DifficultyLangSpecManager difficultyLangSpecManager = new DifficultyLangSpecManager();
    difficultyLangSpecManager.SpecManager = new SpecLoader<DifficultyLangSpec>(specFileName);
    difficultyLangSpecManager.Init(specFileName);
    return difficultyLangSpecManager;
  }

  private void Init(string specFileName)
  {
    this.SpecFileName = specFileName;
    this.NameLangList = this.SpecManager.GetAllSpecList();
    for (int index = 0; index < this.NameLangList.Count; ++index)
    {
      DifficultyLangSpec nameLang = this.NameLangList[index];
      if (this.NameLangMap.ContainsKey(nameLang.Difficulty))
      {
        LoggerLT.Error("[" + specFileName + "] Duplicated Row name : '" + nameLang.Difficulty.ToString() + "'");
      }
      else
      {
        this.NameLangMap[nameLang.Difficulty] = nameLang;
      }
    }
  }

  public bool Contains(DifficultyType difficulty)
  {
    DifficultyLangSpec difficultyLangSpec = (DifficultyLangSpec) null;
    if (this.NameLangMap.TryGetValue(difficulty, out difficultyLangSpec))
      return true;
    return false;
  }

  public string FindByDifficulty(DifficultyType difficulty)
  {
    DifficultyLangSpec difficultyLangSpec = (DifficultyLangSpec) null;
    // Unlike the name managers, an unknown difficulty throws instead of returning an empty string,
    // so callers should check Contains first when the row may be absent.
    if (this.NameLangMap.TryGetValue(difficulty, out difficultyLangSpec))
    {
      // Any language without its own case gets the English text; an empty or null column is
      // returned as it is, with no fallback.
      switch (GameInstance.Instance.PlayerData.AccountData.AccountLang)
      {
        case LanguageType.LanguageTypeKorean:
          return difficultyLangSpec.Korean;
        case LanguageType.LanguageTypeChinese:
          return difficultyLangSpec.Chinese;
        case LanguageType.LanguageTypeEnglish:
          return difficultyLangSpec.English;
        case LanguageType.LanguageTypeJapanese:
          return difficultyLangSpec.Japanese;
        case LanguageType.LanguageTypeIndonesian:
          return difficultyLangSpec.Indonesian;
        default:
          return difficultyLangSpec.English;
      }
    }
    else
      throw new Exception("Failed to find NameDifficultyLangSpec[" + this.SpecFileName + "] : " + difficulty.ToString());
  }
}
