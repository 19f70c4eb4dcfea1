/*
 * Keeps ArenaPartySkillData per party index in memory and mirrors it to a JSON file named after
 * the current user's ID, under Unity's persistent data path. Load replaces the dictionary from
 * that file when the file exists. Set, Remove and RemoveAll change the dictionary and then rewrite
 * the whole file.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using gartaVel.Engine.Serialize;
using Inn.Network.API.Definitions.PacketInfo;
using System.Linq;
using UnityEngine;

namespace Assets._02.Scripts.Arena
{
    public class ArenaPartySkillDataLocalStorage
    {
        // persistentDataPath/arena_party_skill_data_{userID}.dat
        private const string LocalPathSuffix = "/arena_party_skill_data_{0}.dat";

        private Dictionary<int, ArenaPartySkillData> data = new Dictionary<int, ArenaPartySkillData>();

        private string SavePath
        {
            get
            {
                return string.Format(Application.persistentDataPath + LocalPathSuffix,
                    GameInstance.Instance.PlayerData.AccountData.UserID); 
            }
        }

        /// <summary>
        /// With no file present the current dictionary stays as it is, so a first run starts empty.
        /// </summary>
        public void Load()
        {
            if (File.Exists(SavePath))
            {
                using (var fileStream = File.OpenRead(SavePath))
                {
                    this.data = JsonSerializer.Deserialize<Dictionary<int, ArenaPartySkillData>>(fileStream); 
                }
            }
        }

        protected void Write()
        {
            var savedJsonData = JsonSerializer.Serialize(this.data);

            // Append is false, so each write replaces the file with the full current dictionary.
            using (var writer = new StreamWriter(SavePath, false, Encoding.UTF8))
            {
                writer.Write(savedJsonData);
            }
        }

        public void Set(ArenaPartySkillData newData)
        {
            // A second Set for the same PartyIndex replaces the earlier entry.
            this.data[newData.PartyIndex] = newData;
            this.Write();
        }

        public void Remove(ArenaPartySkillData newData)
        {
            // An index that is not stored leaves both the dictionary and the file untouched.
            if (data.Keys.Contains(newData.PartyIndex))
            {
                this.data.Remove(newData.PartyIndex);
                this.Write();
            }
        }

        public void RemoveAll()
        {
            this.data.Clear();
            this.Write();
        }

        /// <summary>
        /// Returns the live dictionary itself; changes made through it reach disk only on the next
        /// Set, Remove or RemoveAll.
        /// </summary>
        public Dictionary<int, ArenaPartySkillData> GetDataList()
        {
            return this.data;
        }
    }
}
