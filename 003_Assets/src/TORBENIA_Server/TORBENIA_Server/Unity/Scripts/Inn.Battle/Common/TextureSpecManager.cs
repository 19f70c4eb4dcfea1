/*
 * Loads the texture spec table once and returns the texture name to use for a unique name in the
 * current account language. Create sets the loader before Init, which reads every row into a list
 * and a lookup map keyed by UniqueName.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Types;

public class TextureSpecManager
    {
        private SpecLoader<TextureSpec> specManager;
        private Dictionary<string, TextureSpec> specMap;
        private List<TextureSpec> list;
        public TextureSpecManager()
        {

        }
        public static TextureSpecManager Create()
        {
            var tsm = new TextureSpecManager();
            tsm.specManager = new SpecLoader<TextureSpec>("AssetSpec_texture");
            tsm.Init();
            return tsm;
        }

        private void Init()
        {
            list = specManager.GetAllSpecList();
            specMap = new Dictionary<string, TextureSpec>();

            for (int i = 0; i < list.Count; i++)
            {
                // Uses indexer assignment, so a repeated UniqueName does not throw. The later row
                // replaces the earlier one in the map, while the list still keeps both.
                specMap[list[i].UniqueName] = list[i];
            }
        }

        public string GetTextureName(string name)
        {
            TextureSpec spec;

            if (specMap.TryGetValue(name, out spec))
            {
                // The language is read on every call. ES, FR and RU use the English column. Any
                // other language falls through to the empty string, as an unknown name does.
                switch (GameInstance.Instance.PlayerData.AccountData.AccountLang)
                {
                    case LanguageType.KO: return spec.Korean;
                    case LanguageType.EN: return spec.English;
                    case LanguageType.ES: return spec.English;
                    case LanguageType.FR: return spec.English;
                    case LanguageType.RU: return spec.English;
                }
            }
            return string.Empty;
        }

        public List<TextureSpec> GetAllList()
        {
            return list;
        }
    }
