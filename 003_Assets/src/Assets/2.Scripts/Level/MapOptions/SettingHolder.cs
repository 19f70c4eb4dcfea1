/*
 * Keeps the settings in memory and writes each change to the local file. LoadLocalSetting must run
 * first: it loads the file, shares the storage's dictionary, and fills every missing setting type
 * with a default. Each default is saved right away through SetSettingValue.
 */
using System.Collections.Generic;

using UnityEngine;
using Beebyte.Obfuscator;
using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Time;

public class SettingHolder : MonoBehaviour
{
    Dictionary<SettingDataLocalStorage.SettingTypes , long> localSettings;
    UTCDateTime nextNoticeTime;
    SettingDataLocalStorage storage;
    public void SetSettingValue( SettingDataLocalStorage.SettingTypes type , long value )
    {
        // localSettings is the storage's own dictionary, so both writes hit one entry; storage.Set
        // is what saves the file.
        localSettings[type] = value;

        storage.Set( type , value );
    }

    public long GetSettingValue( SettingDataLocalStorage.SettingTypes type )
    {
        // Throws KeyNotFoundException before LoadLocalSetting has filled the map; afterwards every
        // type below MAX is present.
        return localSettings[type];
    }

    public void LoadLocalSetting()
    {
        storage = new SettingDataLocalStorage();
        storage.Load();
        localSettings = storage.GetDataList();

        // Walks the types in enum order from EffectSound to NextNoticeTime, and each missing one
        // causes its own file write.
        for ( SettingDataLocalStorage.SettingTypes i = SettingDataLocalStorage.SettingTypes.EffectSound ; i < SettingDataLocalStorage.SettingTypes.MAX ; ++i )
        {
            if ( localSettings.ContainsKey( i ) == false )
            {
                // 핸드폰 언어 설정이 영어, 한국어가 아니면 기본 언어로는 영어를 사용한다.
                if ( i == SettingDataLocalStorage.SettingTypes.Resolution || i == SettingDataLocalStorage.SettingTypes.LoginType )
                {
                    // Resolution and LoginType default to 0.
                    SetSettingValue( i , 0 );
                }
                else if ( i == SettingDataLocalStorage.SettingTypes.Language )
                {
                    // Korean system language gives KR, and every other language gives EN.
                    LanguageType languageValue = LanguageType.EN;

                    switch ( Application.systemLanguage )
                    {
                        case SystemLanguage.Korean:
                            languageValue = LanguageType.KR;
                            break;
                        case SystemLanguage.English:
                            languageValue = LanguageType.EN;
                            break;
                        default:
                            languageValue = LanguageType.EN;
                            break;
                    }

                    SetSettingValue( i , (int)languageValue );
                }
                else
                {
                    // EffectSound, BGM, PushNoti and NextNoticeTime default to 1.
                    SetSettingValue( i , 1 );
                }
            }
        }
    }
}
