/*
 * Loads stat name rows from LangSpecStat_Data keyed by ParamType and returns the name in the
 * account's language. GetStringOfPassiveSkill ties this manager to PassiveSkillSpecManager: it
 * classifies a passive skill row, reads its main value, and formats that value with the localized
 * stat name, optionally colored blue.
 */
using System;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class StatNameLangSpec
{
  public ParamType ParamType;
  public string Korean;
  public string Chinese;
  public string English;
  public string Japanese;
  public string Indonesian;
}

public class StatNameLangSpecManager
{
  public SpecLoader<StatNameLangSpec> specManager;
  /// <summary>
  /// Filled once by Init; Contains and FindByType only read it.
  /// </summary>
  public Dictionary<ParamType, StatNameLangSpec> StatNameLangMap = new Dictionary<ParamType, StatNameLangSpec>();

  public static StatNameLangSpecManager Create()
  {
    StatNameLangSpecManager langSpecManager = new StatNameLangSpecManager();
    langSpecManager.specManager = new SpecLoader<StatNameLangSpec>("LangSpecStat_Data");
    langSpecManager.Init();
    return langSpecManager;
  }

  private void Init()
  {
    List<StatNameLangSpec> allSpecList = this.specManager.GetAllSpecList();
    for (int index = 0; index < allSpecList.Count; ++index)
    {
      StatNameLangSpec statNameLangSpec = allSpecList[index];
      // The first row per ParamType is kept; repeats are logged and dropped.
      if (this.StatNameLangMap.ContainsKey(statNameLangSpec.ParamType))
        gartaVel.Engine.Log.LoggerLT.Error("[StatNameLangSpec] Duplicated StatNameLangSpec name : '" + statNameLangSpec.ParamType.ToString() + "'");
      else
        this.StatNameLangMap[statNameLangSpec.ParamType] = statNameLangSpec;
    }
  }

  public bool Contains(ParamType pType)
  {
    StatNameLangSpec statNameLangSpec = (StatNameLangSpec) null;
    if (this.StatNameLangMap.TryGetValue(pType, out statNameLangSpec))
      return true;
    return false;
  }

  public string FindByType(ParamType pType)
  {
    StatNameLangSpec statNameLangSpec = (StatNameLangSpec) null;
    if (this.StatNameLangMap.TryGetValue(pType, out statNameLangSpec))
    {
      // Unlisted languages get English; a blank column is returned as it is, with no fallback.
      switch (GameInstance.Instance.PlayerData.AccountData.AccountLang)
      {
        case LanguageType.LanguageTypeKorean:
          return statNameLangSpec.Korean;
        case LanguageType.LanguageTypeChinese:
          return statNameLangSpec.Chinese;
        case LanguageType.LanguageTypeEnglish:
          return statNameLangSpec.English;
        case LanguageType.LanguageTypeJapanese:
          return statNameLangSpec.Japanese;
        case LanguageType.LanguageTypeIndonesian:
          return statNameLangSpec.Indonesian;
        default:
          return statNameLangSpec.English;
      }
    }
    else
      throw new Exception("Failed to find StatNameLangSpec : " + pType.ToString());
  }

  public string GetStringOfPassiveSkill(PassiveSkillSpec pSpec, bool isBlue)
  {
    // A row classed as ParamUnknown reaches the default branch, and FindByType then throws unless
    // the table has a row for ParamUnknown.
    switch (PassiveSkillSpecManager.GetTypeOfSpec(pSpec))
    {
      case ParamType.ParamMaxMana:
      case ParamType.ParamManaRegen:
      case ParamType.ParamFindCount:
        // Mana and find-count values are shown as flat whole numbers. The cast drops the fraction,
        // so CreateMana 3.7 is shown as +3.
        int mainValueOfSpec1 = (int) PassiveSkillSpecManager.GetMainValueOfSpec(pSpec, PassiveSkillSpecManager.GetTypeOfSpec(pSpec));
        // The blue variant wraps only the value, giving name [code]+5[-].
        if (isBlue)
          return string.Format("{0} [{2}]+{1}[-]", (object) this.FindByType(PassiveSkillSpecManager.GetTypeOfSpec(pSpec)), (object) mainValueOfSpec1, (object) BBCodeProcedure.GetBBCode(BBCodeType.Blue));
        return string.Format("{0} +{1}", (object) this.FindByType(PassiveSkillSpecManager.GetTypeOfSpec(pSpec)), (object) mainValueOfSpec1);
      default:
        // Other stats are stored as fractions and shown as percentages: CriticalRatio 0.25 becomes
        // 25 and prints as +25%.
        float num = PassiveSkillSpecManager.GetMainValueOfSpec(pSpec, PassiveSkillSpecManager.GetTypeOfSpec(pSpec)) * 100f;
        if (isBlue)
          return string.Format("{0} [{2}]+{1}%[-]", (object) this.FindByType(PassiveSkillSpecManager.GetTypeOfSpec(pSpec)), (object) num, (object) BBCodeProcedure.GetBBCode(BBCodeType.Blue));
        return string.Format("{0} +{1}%", (object) this.FindByType(PassiveSkillSpecManager.GetTypeOfSpec(pSpec)), (object) num);
    }
  }
}
