/*
 * Builds display text for requests: the open condition of a main quest and the clear condition of
 * a pub request. Each text fills a localized template, found by the spec's condition name, with
 * stage names, location names or counts. An unexpected appear type throws, while an unlisted
 * request type returns an empty string.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;

/// <summary>
/// 서브 퀘스트 조건, 수행조건, 중간결과 획득을 위해 사용합니다.
/// </summary>
public class RequestConditionStringMaker
{
    public static string GetOpenCondition( MainQuestSpec spec )
    {
        string result = string.Empty;

        switch ( spec.AppearType )
        {
            // An immediate quest has no open condition, so the result stays empty.
            case PubRequestAppearType.IMMEDIATE:
                break;
            case PubRequestAppearType.STAGE:
                // RequestLevel names a scenario dungeon stage; its UI name fills {0} of the stage
                // template.
                ScenarioDungeonStageSpec stageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(spec.RequestLevel) as ScenarioDungeonStageSpec;
                result = string.Format( ConstString.UI_MainQuestOpenCondition_Stage , StageSpecNameProcedure.FindUiName( stageSpec ) );
                break;
            default:
                // Any other appear type throws InvalidOperationException.
                throw new System.InvalidOperationException();
        }

        return result;
    }

    public static string GetClearCondition( PubRequestSpec spec )
    {
        string result = string.Empty;

        switch ( spec.RequestType )
        {
            case PubRequestType.ACTING:
                // The template's arguments depend on the mission: STAGE passes the stage UI name,
                // CITY passes "name subname" and then the count, and every other type passes only
                // the count.
                switch ( spec.ActingSpec.MissionType )
                {
                    case PubRareRequestMissionType.STAGE:
                        ScenarioDungeonStageSpec stage = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(spec.ActingSpec.MissionTarget) as ScenarioDungeonStageSpec;
                        result = string.Format( GameInstance.Instance.PubRequestConditionLang.FindByName( spec.PubRequestCondition ) , StageSpecNameProcedure.FindUiName( stage ) );
                        break;
                    case PubRareRequestMissionType.CITY:
                        // For CITY missions, MissionTarget holds the exploration location index.
                        int locationIndex = System.Convert.ToInt32( spec.ActingSpec.MissionTarget );
                        var locationSpec = GameInstance.Instance.ExplorationSpec.GetSpec(locationIndex);
                        result = string.Format(GameInstance.Instance.PubRequestConditionLang.FindByName(spec.PubRequestCondition),
                            GameInstance.Instance.LocationNameLangSpec.FindByName(locationSpec.UiNameId) + " " +
                            GameInstance.Instance.LocationNameLangSpec.FindByName(locationSpec.UiSubNameId),
                            spec.ActingSpec.ClearConditionNum.ToString());
                        break;
                    default:
                        result = string.Format(GameInstance.Instance.PubRequestConditionLang.FindByName(spec.PubRequestCondition), spec.ActingSpec.ClearConditionNum);
                        break;
                }
                break;
            case PubRequestType.EXPLORE:
                // Exploration requests use their template text with no arguments.
                result = GameInstance.Instance.PubRequestConditionLang.FindByName(spec.PubRequestCondition);
                break;
            case PubRequestType.QUESTITEM:
                // Only a MainQuestSpec carries QuestItemRequestSpec, so this case expects the spec
                // to be one. Its mission cases follow the same pattern as ACTING.
                PubQuestItemRequestSpec questItemRequestSpec = ( spec as MainQuestSpec ).QuestItemRequestSpec;
                switch ( questItemRequestSpec.MissionType )
                {
                    case PubRareRequestMissionType.STAGE:
                        ScenarioDungeonStageSpec stage = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(questItemRequestSpec.MissionTarget) as ScenarioDungeonStageSpec;
                        result = string.Format( GameInstance.Instance.PubRequestConditionLang.FindByName( spec.PubRequestCondition ) , StageSpecNameProcedure.FindUiName( stage ) );
                        break;
                    case PubRareRequestMissionType.CITY:
                        int locationIndex = System.Convert.ToInt32( questItemRequestSpec.MissionTarget );
                        var locationSpec = GameInstance.Instance.ExplorationSpec.GetSpec(locationIndex);
                        result = string.Format(GameInstance.Instance.PubRequestConditionLang.FindByName(spec.PubRequestCondition),
                            GameInstance.Instance.LocationNameLangSpec.FindByName(locationSpec.UiNameId) + " " +
                            GameInstance.Instance.LocationNameLangSpec.FindByName(locationSpec.UiSubNameId),
                            questItemRequestSpec.ClearConditionNum.ToString());
                        break;
                    default:
                        result = string.Format(GameInstance.Instance.PubRequestConditionLang.FindByName(spec.PubRequestCondition), questItemRequestSpec.ClearConditionNum);
                        break;
                }
                break;
            case PubRequestType.COLLECTING:
                // Builds one formatted entry per collected item, joined with ", ".
                for ( int i = 0 ; i < spec.CollectingSpec.ItemID.Count ; ++i )
                {
                    int id = spec.CollectingSpec.ItemID[i];
                    int clearCondition = spec.CollectingSpec.Number[i];
                    var itemBaseSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(id);
                    // Items with no base spec produce no entry.
                    if ( itemBaseSpec == null )
                        continue;

                    if ( i > 0 )
                        result += ", ";

                    int itemCount = GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount( id );
                    // Holdings are capped at the requirement: having 7 of a required 5 shows 5
                    // with 5. The template gets the item name, the held count and the required
                    // count.
                    if ( itemCount > clearCondition )
                        itemCount = clearCondition;

                    result += string.Format( GameInstance.Instance.PubRequestConditionLang.FindByName( spec.PubRequestCondition ) , 
                        GameInstance.Instance.ItemNameLangSpec.FindByName(itemBaseSpec.UiNameId) ,
                        itemCount , clearCondition);
                }
                break;
        }

        // Request types not listed above leave this empty.
        return result;
    }
}
