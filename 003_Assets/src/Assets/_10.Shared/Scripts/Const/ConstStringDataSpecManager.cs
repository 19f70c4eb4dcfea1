/*
 * Loads the ConstString_Data spec table, indexes its rows by UniqueName, and writes one language's
 * text into every public static field of ConstString by reflection. Create must build the loader
 * before Init runs, and Init must fill the map before it calls Reload, because GetValue reads the
 * map. Reload can be called again later to switch every field to another language.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;


public class ConstStringDataSpec
{
    public string UniqueName;
    public string Korean;
    public string Chinese;
    public string English;
    public string Japanese;
    public string Indonesian;
}

// Const에 대한 스펙 클래스. 
public class ConstStringDataSpecManager
{
    // 컨스트 스트링 데이터는 언어별로 별도의 마스터 리스트이기때문에 공통 마스터 리스트에 넣지 않는다.
    // 시작시 로딩하도록 하자.
    private SpecLoader<ConstStringDataSpec> basementSpecManager;

    /// <summary>
    /// Rows keyed by UniqueName. Rows with a null name are left out, and when two rows share a name
    /// the later row wins.
    /// </summary>
    private Dictionary<string, ConstStringDataSpec>    specMap;

    public ConstStringDataSpecManager()
    {
    }

    public static ConstStringDataSpecManager Create()
    {
        ConstStringDataSpecManager constSpecManager = new ConstStringDataSpecManager();
        constSpecManager.basementSpecManager = new SpecLoader<ConstStringDataSpec>("ConstString_Data", true);
        constSpecManager.Init();
        return constSpecManager;
    }

    private void Init()
    {
        List<ConstStringDataSpec> list = this.basementSpecManager.GetAllSpecList();

        this.specMap = new Dictionary<string, ConstStringDataSpec>();

        for (int i = 0; i < list.Count; ++i)
        {
            if (null == list[i].UniqueName)
            {
                continue;
            }
            this.specMap[list[i].UniqueName] = list[i];
        }

        // Uses the account's language when player data already exists, and English otherwise.
        if (GameInstance.Instance.PlayerData != null)
            this.Reload(GameInstance.Instance.PlayerData.AccountData.AccountLang);
        else
            this.Reload(LanguageType.ENGLISH);
    }

    // 외부적으로 다국어 처리가 바뀔때 TR 스트링을 재적용할 수 있으면 좋겠다.
    public void Reload(LanguageType type)
    {
        Type t = typeof(ConstString);
        // Each field's own name is the lookup key, so a field with no matching row is set to an
        // empty string.
        foreach (FieldInfo fieldInfo in t.GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            string name = fieldInfo.Name;
            string value = this.GetValue(name, type);
            fieldInfo.SetValue(t, value);
        }
    }


    private string GetValue(string UniqueName, LanguageType type)
    {
        // A missing name is logged and yields an empty string rather than throwing.
        if (!this.specMap.ContainsKey(UniqueName))
        {
            DebugLath.Log("CONSTSTRING ERROR : " + UniqueName);
            return string.Empty;
        }

        ConstStringDataSpec spec = this.specMap[UniqueName];
        if (null == spec)
        {
            return string.Empty;
        }
        string strTr;
        switch (type)
        {
            case LanguageType.KOREAN:
                strTr = spec.Korean;
                break;
            case LanguageType.CHINESE:
                strTr = spec.Chinese;
                break;
            case LanguageType.ENGLISH:
                strTr = spec.English;
                break;
            case LanguageType.JAPANESE:
                strTr = spec.Japanese;
                break;
            case LanguageType.INDONESIAN:
                strTr = spec.Indonesian;
                break;
            default:
                strTr = spec.English;
                break;
        }

        // A null or empty translation falls back to English. For example, a row with an empty
        // Japanese column shows its English text when Japanese is chosen.
        if (strTr == null || strTr == string.Empty)
        {
            strTr = spec.English;
        }
        return strTr;
    }
}
