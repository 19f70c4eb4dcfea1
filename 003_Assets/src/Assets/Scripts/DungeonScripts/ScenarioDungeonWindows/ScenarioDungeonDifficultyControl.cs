/*
 * Runs the three difficulty tabs for one dungeon. Init sets the tab labels, remembers the dungeon
 * index, and selects the spec's difficulty through the same click handlers the buttons use. Each
 * handler does nothing if its difficulty is already selected. Normal and Hard first check whether
 * this dungeon's stage at that difficulty is opened, and show a sealed notice instead if it is
 * not. On success a handler resets all sprites through SetButtonSprite, records
 * SelectedDifficulty, highlights its own tab, and raises OnDifficultyChanged. Easy is never
 * checked for being opened.
 */
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System.Linq;
using UnityEngine;

public class ScenarioDungeonDifficultyControl : MonoBehaviour {
    public UISprite EasySprite;
    public UISprite NormalSprite;
    public UISprite HardSprite;

    public UILabel EasyButtonLabel;
    public UILabel NormalButtonLabel;
    public UILabel HardButtonLabel;

    /// <summary>
    /// This starts at the enum's default value. Because every handler returns early when asked for
    /// the difficulty already selected, an Init whose difficulty equals that default changes no
    /// sprite and raises no event.
    /// </summary>
    public DifficultyType SelectedDifficulty { get; private set; }
    public event System.Action OnDifficultyChanged;

    /// <summary>
    /// Set in Init and used to look up the Normal and Hard specs, so Init must run before any click
    /// handler or SetButtonSprite.
    /// </summary>
    int dungeonIndex;

	public void Init( ScenarioDungeonStageSpec spec )
	{
        EasyButtonLabel.text = ConstString.UI_ScenarioDungeonDifficulty_Easy;
        NormalButtonLabel.text = ConstString.UI_ScenarioDungeonDifficulty_Normal;
        HardButtonLabel.text = ConstString.UI_ScenarioDungeonDifficulty_Hard;

        dungeonIndex = spec.DungeonIndex;

        // A difficulty outside these three leaves the selection and every sprite unchanged.
        switch ( spec.Difficulty ) {
            case DifficultyType.Easy:
                OnEasyButtonClicked();
                break;
            case DifficultyType.Normal:
                OnNormalButtonClicked();
                break;
            case DifficultyType.Hard:
                OnHardButtonClicked();
                break;
        }
	}

    public void OnEasyButtonClicked()
    {
        if ( SelectedDifficulty == DifficultyType.Easy )
            return;
        
        // SetButtonSprite resets all three tabs, so it must run before the chosen tab gets its
        // highlight sprite, or the highlight would be overwritten.
        SetButtonSprite();
        SelectedDifficulty = DifficultyType.Easy;
        EasySprite.spriteName = "ui_img_button_small_r";
        // The event may have no subscribers, in which case it is null.
        if ( OnDifficultyChanged != null )
            OnDifficultyChanged();
    }

    public void OnNormalButtonClicked()
    {
        if ( SelectedDifficulty == DifficultyType.Normal )
            return;

        // LINQ First throws InvalidOperationException when this dungeon index has no Normal spec.
        var currentStageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.GetAllSpecs.First( x => x.DungeonIndex == dungeonIndex && x.Difficulty == DifficultyType.Normal );
        // A closed stage only produces the notice. Selection and sprites stay as they were.
        if ( !GameInstance.Instance.StageClearInfoManager.IsOpened( currentStageSpec ) )
        {
            UiWinSimpleNotification.CreateA1( ConstString.UI_ScenarioDungeon_DifficultySealedMsg );
            return;
        }

        SetButtonSprite();
        SelectedDifficulty = DifficultyType.Normal;
        NormalSprite.spriteName = "ui_img_button_small_r";
        if ( OnDifficultyChanged != null )
            OnDifficultyChanged();
    }

    public void OnHardButtonClicked()
    {
        if ( SelectedDifficulty == DifficultyType.Hard )
            return;

        // As with Normal, First throws if no Hard spec exists for this dungeon index.
        var currentStageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.GetAllSpecs.First( x => x.DungeonIndex == dungeonIndex && x.Difficulty == DifficultyType.Hard );
        if ( !GameInstance.Instance.StageClearInfoManager.IsOpened( currentStageSpec ) )
        {
            UiWinSimpleNotification.CreateA1( ConstString.UI_ScenarioDungeon_DifficultySealedMsg );
            return;
        }
        
        SetButtonSprite();
        SelectedDifficulty = DifficultyType.Hard;
        HardSprite.spriteName = "ui_img_button_small_r";
        if ( OnDifficultyChanged != null )
            OnDifficultyChanged();
    }

    /// <summary>
    /// Every tab is set to the unselected sprite, then Normal and Hard switch to the "off" sprite
    /// when their stage is not opened. Easy always looks available. The spec list is searched again
    /// on each call.
    /// </summary>
    private void SetButtonSprite()
    {
        EasySprite.spriteName = "ui_img_button_divide";
        NormalSprite.spriteName = "ui_img_button_divide";
        HardSprite.spriteName = "ui_img_button_divide";

        var normalSpec = GameInstance.Instance.ScenarioDungeonStageSpec.GetAllSpecs.First( x => x.DungeonIndex == dungeonIndex && x.Difficulty == DifficultyType.Normal );
        if ( !GameInstance.Instance.StageClearInfoManager.IsOpened( normalSpec ) )
        {
            NormalSprite.spriteName = "ui_img_button_divide_off";
        }

        var hardSpec = GameInstance.Instance.ScenarioDungeonStageSpec.GetAllSpecs.First( x => x.DungeonIndex == dungeonIndex && x.Difficulty == DifficultyType.Hard );
        if ( !GameInstance.Instance.StageClearInfoManager.IsOpened( hardSpec ) ) {
            HardSprite.spriteName = "ui_img_button_divide_off";
        }
    }
}
