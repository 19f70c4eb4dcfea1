/*
 * Saves settings as a map from setting type to a long in a JSON file under the app's persistent
 * data path. Load replaces the map with the file's contents when the file exists and otherwise
 * keeps the empty map. Set changes one entry and rewrites the whole file at once. GetDataList
 * hands out the live dictionary, so changes made through it are included in the next write.
 */
using System.Collections.Generic;
using UnityEngine;

using gartaVel.Engine.Serialize;
using System.IO;
using System.Text;
using Beebyte.Obfuscator;

using Inn.Network.API.Definitions.Types;

[Skip]
public class SettingDataLocalStorage
{
    // 로그인 타입은 Inn.Network.API.Definitions.Session.AccountType 외 로컬 상태를 의미합니다.
    public enum LoginType
    {
        Invalid,
        Local,
        Google,
        Apple,
        Facebook,
        MAX
    }

    public enum SettingTypes
    {
        EffectSound,
        BGM,
        PushNoti,
        Resolution,
        Language,
        LoginType,
        NextNoticeTime,
        MAX
    }

    Dictionary<SettingTypes , long> data = new Dictionary<SettingTypes , long>();

    const string LocalPathSuffix = "/local_setting.dat";
    string SavePath
    {
        get { return Application.persistentDataPath + LocalPathSuffix; }
    }

    public void Load()
    {
        if ( File.Exists( SavePath ) )
        {
            using ( FileStream file = File.OpenRead( SavePath ) )
            {
                // Replaces the map as a whole; any entries held before Load are dropped.
                data = JsonSerializer.Deserialize<Dictionary<SettingTypes , long>>( file );
            }
        }
    }

    void Write()
    {
        string jsonData = JsonSerializer.Serialize( data );

        // false means overwrite rather than append, so the file always holds exactly the current
        // map.
        using ( StreamWriter outStream = new StreamWriter( SavePath , false , Encoding.UTF8 ) )
        {
            outStream.Write( jsonData );
        }
    }

    public void Set( SettingTypes type , long value )
    {
        data[type] = value;

        Write();
    }

    public Dictionary<SettingTypes , long> GetDataList()
    {
        // Returns the same dictionary instance, not a copy.
        return data;
    }
}
