/*
 * A list row that shows either the current main quest, when the item has no Request, or one pub
 * request. Every label is cleared first. A filled row gets a check mark when complete or a dot
 * otherwise, a localized title, and the clear condition from RequestConditionStringMaker. With no
 * main quest in progress, the row shows a New notice if the next quest is activated, its open
 * condition if not, or an all-cleared message, and hides the title, mark and condition labels.
 * Clicking any row opens the pub window.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class QuestListItem : BaseListItem
{
    public class QuestListData
    {
        public PubRequest Request;
    }

    public UILabel QuestTitle;
    public UILabel PointLabel;
    public UILabel QuestCondition;
    public UILabel NotifyMessage;
    public UILabel NewLabel;
    public UILabel NewQuestLabel;

    public override void OnSetItemData( int index , object obj )
    {
        base.OnSetItemData( index , obj );

        // obj must be a QuestListData; Init reads data.Request with no null check on data.
        Init( obj as QuestListData );
    }

    void Init( QuestListData data )
    {
        // Clearing all six labels first keeps text from earlier data from remaining on the row.
        QuestTitle.text = string.Empty;
        PointLabel.text = string.Empty;
        QuestCondition.text = string.Empty;
        NotifyMessage.text = string.Empty;
        NewLabel.text = string.Empty;
        NewQuestLabel.text = string.Empty;

        if ( data.Request == null )
        {
            var manager = GameInstance.Instance.PlayerData.MainQuestDataManager;
            var spec = manager.CurrentQuestSpec;
            // A nonzero instance ID means a main quest is in progress.
            if ( manager.CurrentInstanceID != 0 )
            {
                if ( manager.CheckQuestCompleted( spec , manager.CurrentProgress ) )
                {
                    // A completed main quest shows a large green check; an unfinished one shows a
                    // small yellow dot.
                    PointLabel.fontSize = 20;
                    PointLabel.color = new UnityEngine.Color( 0f , 1f , 0f );
                    PointLabel.text = "✓";
                }
                else
                {
                    PointLabel.fontSize = 10;
                    PointLabel.color = new UnityEngine.Color( 1f , 1f , 0f );
                    PointLabel.text = "●";
                }

                QuestTitle.text = GameInstance.Instance.PubRequestTitleLang.FindByName(spec.UiNameID);
                QuestTitle.color = new UnityEngine.Color( 1f , 1f , 0f );
                QuestCondition.text = RequestConditionStringMaker.GetClearCondition(spec);
            }
            else
            {
                // Maybe All Clear..
                if ( manager.CurrentQuestSpec != null )
                {
                    // Activated means the next main quest can be taken now; otherwise its open
                    // condition is shown instead.
                    if ( manager.IsActivated( manager.CurrentQuestSpec ) )
                    {
                        NewQuestLabel.text = ConstString.UI_MainQuestAvailable;
                        NewLabel.text = "New!";
                        NotifyMessage.gameObject.SetActive( false );
                    }
                    else
                    {
                        string stageUiName = GameInstance.Instance.StageNameScenarioLangSpec.FindByName(spec.RequestLevel);
                        NotifyMessage.text = RequestConditionStringMaker.GetOpenCondition(spec);
                        NewLabel.gameObject.SetActive( false );
                    }
                }
                else
                {
                    NotifyMessage.text = ConstString.UI_MainQuestAllClearedTitle;
                }
                
                
                // These three labels are only turned off here; Init does not turn them back on.
                QuestTitle.gameObject.SetActive( false );
                PointLabel.gameObject.SetActive( false );
                QuestCondition.gameObject.SetActive( false );
            }
        }
        else
        {
            PubRequestSpec spec = data.Request.Spec;

            if ( GameInstance.Instance.PlayerData.PubRequestDataManager.CheckRequestCompleted( spec , data.Request.CurrentProgress ) )
            {
                PointLabel.fontSize = 20;
                // Pub requests use one green color (145, 255, 0) for both the mark and the title
                // whatever their state.
                PointLabel.color = new Color32( 145 , 255 , 0 , 255 );
                PointLabel.text = "✓";
            }
            else
            {
                PointLabel.fontSize = 10;
                PointLabel.color = new Color32( 145 , 255 , 0 , 255 );
                PointLabel.text = "●";
            }

            QuestTitle.text = GameInstance.Instance.PubRequestTitleLang.FindByName( spec.UiNameID );
            QuestTitle.color = new Color32( 145 , 255 , 0 , 255 );
            QuestCondition.text = RequestConditionStringMaker.GetClearCondition( spec );
        }
    }

    public void OnItemClicked()
    {
        // The row's own data plays no part; the click just opens the pub window.
        UiWinPub.Create();
    }
}
