using System;
using System.Collections;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using UnityEngine;

/// <summary>
/// Counts down the time a guerrilla dungeon stays open.
/// </summary>
public static class GuerrillaDungeonTimerProcedure
{
    /// <summary>
    /// Every second hands the remaining time to setLabel, until the dungeon closes (the last call gets less than a second)
    /// </summary>
    public static IEnumerator SetRemainTimeInfoLableTimer(Action<TimeSpan> setLabel, GuerrillaDungeonStageSpec stageSpec)
    {
        while (true)
        {
            TimeSpan remainTime = GuerrillaDungeonListItemSettingProcedure.GetRemainTimeInfo(stageSpec);
            setLabel(remainTime);

            if (remainTime.TotalSeconds < 1)
            {
                yield break;
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
}
