/*
 * Inn version of the level UI. It shows a name sign picked from the level's spec type and a row of
 * star icons that encode the level number, and it forwards drag and press input to the main scene
 * camera drag handler. The floor reinforce gauge is hidden on Awake. Initialize must run before
 * the first Update, because Update reads AttachedLevelData and UpdateStar uses the star list that
 * Initialize builds. After that, Update redraws the stars only when Level differs from the last
 * value drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets._02.Scripts.InnCustomizing.FloorReinforces.UI;

public class LevelBaseUIForInn : LevelBaseUI
{
    //================================================================
    // [Methods]

    //================================================================
    // [Properties]
    public UISprite LevelNameSprite;
    public FloorReinforceLevelUI FloorReinforceGauge;
    public LevelBaseUIForInnNotiDotControl NotiDotControl;

    /// <summary>
    /// Index 0 is the sprite for each full group of five levels; index 1 is the sprite for each
    /// remaining level.
    /// </summary>
    private static string[] StarIconNames = new string[]{"ui_img_floorenchant1","ui_img_floorenchant2"};

    public UISprite Star;
    /// <summary>
    /// Level that UpdateStar last drew; Update compares against it each frame so it can skip
    /// redrawing.
    /// </summary>
    private int lastCheckedLevel;
    private List<UISprite> stars;
    private void Awake()
    {
        // Hidden before the first frame; nothing in this class shows it again.
        FloorReinforceGauge.Hide();
    }

    void Start()
    {
        BaseStart();
    }


    /// <summary>
    /// These three handlers pass the raw value on, unchanged, to the main scene camera drag
    /// handler.
    /// </summary>
    void OnDragHorizontalEvent_CallMainSceneCameraDragHorizontalHandler(float value)
    {
        MainUiConnector.Instance.CameraDragHandler.DoHorizontalDragFromOutside(value);
    }

    void OnDragVerticalEvent_CallMainSceneCameraDragVerticalHandler(float value)
    {
        MainUiConnector.Instance.CameraDragHandler.DoVerticalDragFromOutside(value);
    }

    void OnPressEvent_CallMainSceneCameraDragPressHandler(bool value)
    {
        MainUiConnector.Instance.CameraDragHandler.DoPressFromOutside(value);
    }

    void Update()
    {
        BaseUpdate();

        if (AttachedLevelData.Level != lastCheckedLevel)
        {
            UpdateStar();
        }
    }

    //================================================================
    // [Functions]

    /// <summary>
    /// LevelData 인스턴스 변경 이벤트 처리
    /// </summary>
    public override void Initialize(LevelData newLevelData)
    {
        base.Initialize(newLevelData);

        // The sign sprite name is a fixed prefix plus the spec type name in lower case.
        LevelNameSprite.spriteName = "ui_innview_sign_" + newLevelData.Spec.Type.ToString().ToLower();


        // Every extra icon is cloned from Star, so it must be assigned.
        if (Star == null)
            throw new Exception("Please assign star sprite.");
        // On each Initialize the list starts over with only the template.
        stars = new List<UISprite>();
        stars.Add(Star);
        UpdateStar();
    }

    void UpdateStar()
    {
        var level = AttachedLevelData.Level;
        // Example: level 12 gives 2 large icons and 2 small ones, 4 in all; level 3 gives 0 large
        // and 3 small.
        int starNums = level / 5;
        int restNums = level % 5;

        int currenIconCounts = stars.Count;
        int needStarIconCounts = starNums + restNums;
        // Clones are added only when more icons are needed, and icons are never removed.
        for (int i = currenIconCounts; i < needStarIconCounts; i++) // 스프라이트 생성 후 배치항목
        {
            UISprite star = Instantiate(Star);
            star.cachedTransform.parent = Star.cachedTransform.parent;
            star.cachedTransform.localScale = Vector3.one;
            // The loop below overwrites this first placement for every index above 0.
            star.cachedTransform.localPosition = Star.cachedTransform.localPosition+new Vector3(
                i * Star.localSize.x, 0, 0);
            stars.Add(star);
        }
        for (int i = 0; i < needStarIconCounts; i++)
        {
            if (i < starNums)
            {
                stars[i].spriteName = StarIconNames[0];
                stars[i].width = 42;
                stars[i].height = 40;
                // Large icons sit 42 apart, and stars[0] keeps the template's position.
                if(i>0)
                    stars[i].cachedTransform.localPosition= stars[i-1].cachedTransform.localPosition + new Vector3(
                            42, 0, 0);

            }
            else
            {
                stars[i].spriteName = StarIconNames[1];
                stars[i].width = 23;
                stars[i].height = 22;
                if (i > 0)
                {
                    // The first small icon follows a large one, so it is offset 42; later small
                    // icons sit 23 apart. For level 12 the offsets are 0, 42, 84 and 107.
                    if (i == starNums)
                    {
                        stars[i].cachedTransform.localPosition = stars[i - 1].cachedTransform.localPosition + new Vector3(
                        42, 0, 0);
                    }
                    else
                    {
                        stars[i].cachedTransform.localPosition = stars[i - 1].cachedTransform.localPosition + new Vector3(
                        23, 0, 0);
                    }
                }
            }
        }
        // Unneeded icons stay in the list but get an empty sprite name, so at level 0 every icon
        // is blanked.
        for (int i = needStarIconCounts; i < stars.Count; i++) // 남은 스프라이트 이름 정리
        {
            stars[i].spriteName=string.Empty;
        }
        
        lastCheckedLevel = level;
    }
}
