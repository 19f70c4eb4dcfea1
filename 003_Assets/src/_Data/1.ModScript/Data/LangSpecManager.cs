/*
 * Loads general text rows from a named spec file, indexes them by unique name and returns the text
 * in the account's language with the user name inserted. Create builds the loader, Init fills
 * NameLangMap, and FindByName and FindRandomly read it. The language and the user name come from
 * the global account on each call.
 */
using System;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Types;

public class LangSpecManager
{
  public SpecLoader<LangSpec> SpecManager;
  private string SpecFileName;
  public Dictionary<string, LangSpec> NameLangMap = new Dictionary<string, LangSpec>();
  public List<LangSpec> NameLangList = new List<LangSpec>();

  public static LangSpecManager Create(string specFileName)
  {
    return LangSpecManager.Create(specFileName, false);
  }

  public static LangSpecManager Create(string specFileName, bool ignoreAssetLoadFlag)
  {
    LangSpecManager langSpecManager = new LangSpecManager();
    langSpecManager.SpecManager = new SpecLoader<LangSpec>(specFileName, ignoreAssetLoadFlag);
    langSpecManager.Init(specFileName);
    return langSpecManager;
  }

  private void Init(string specFileName)
  {
    this.SpecFileName = specFileName;
    this.NameLangList = this.SpecManager.GetAllSpecList();
    for (int index = 0; index < this.NameLangList.Count; ++index)
    {
      LangSpec nameLang = this.NameLangList[index];
      // A null unique name can't be a dictionary key, so the row is logged with its Korean text
      // and skipped, yet it remains in NameLangList.
      if (nameLang.UniqueName == null)
      {
        gartaVel.Engine.Log.LoggerLT.Error("name lang spec UniqueName is Null! Korean Content : " + nameLang.Korean);
        continue;
      }
      // The first row per name wins; later duplicates are only logged.
      if (this.NameLangMap.ContainsKey(nameLang.UniqueName))
        gartaVel.Engine.Log.LoggerLT.Error("[" + specFileName + "] Duplicated Row name : '" + nameLang.UniqueName.ToString() + "'");
      else
        this.NameLangMap[nameLang.UniqueName] = nameLang;
    }
  }

  public bool Contains(string uniqueName)
  {
    LangSpec langSpec = (LangSpec) null;
    if (this.NameLangMap.TryGetValue(uniqueName, out langSpec))
      return true;
    return false;
  }

  public string FindByName(string uniqueName)
  {
    try
    {
      // Empty input, unknown names and any exception during the lookup all end in an empty string;
      // an exception is logged first.
      if (string.IsNullOrEmpty(uniqueName))
        return string.Empty;
      LangSpec langSpec = (LangSpec) null;
      if (this.NameLangMap.TryGetValue(uniqueName, out langSpec))
      {
        string str;
        switch (GameInstance.Instance.PlayerData.AccountData.AccountLang)
        {
          case LanguageType.LanguageTypeKorean:
            str = langSpec.Korean;
            break;
          case LanguageType.LanguageTypeChinese:
            str = langSpec.Chinese;
            break;
          case LanguageType.LanguageTypeJapanese:
            str = langSpec.Japanese;
            break;
          case LanguageType.LanguageTypeEnglish:
            str = langSpec.English;
            break;
          case LanguageType.LanguageTypeIndonesian:
            str = langSpec.Indonesian;
            break;
          // Unlisted languages and blank columns fall back to English, unlike
          // ItemNameLangSpecManager, which uses Korean.
          default:
            str = langSpec.English;
            break;
        }
        if (str == (string) null || str == string.Empty)
          str = langSpec.English;
        string toReplace = BBCodeProcedure.GetBBCode(BBCodeType.Green);
        // Every %USERID% is replaced by the user name inside a green BBCode tag pair, giving
        // [code]name[-].
        return str.Replace("%USERID%", string.Format("[{1}]{0}[-]", (object) GameInstance.Instance.PlayerData.AccountData.UserName, (object) toReplace));
      }
    }
    catch (Exception)
    {
      DebugLath.LogError((object) ("Failed to FindByName(" + uniqueName + ")"));
    }
    return string.Empty;
  }

  public string FindRandomly()
  {
    if (this.NameLangList.Count == 0)
      return string.Empty;
    // Picks from NameLangList, not the map, so rows skipped in Init can come up; a null name
    // returns empty, and a duplicate returns the first row's text.
    return this.FindByName(this.NameLangList[GameInstance.Instance.RandomGenerator.Next() % this.NameLangList.Count].UniqueName);
  }
}
