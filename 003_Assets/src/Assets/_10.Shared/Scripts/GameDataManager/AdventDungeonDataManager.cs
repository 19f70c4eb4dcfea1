/*
 * Tracks how many advent dungeon clears count for the current day, and schedules the menu and
 * world map switches for the advent dungeon's next phase. Callers set the clear count and the
 * clear time separately, and the count resets when read if the stored time is stale. Init ignores
 * its argument and registers at most one real-time event, chosen by the dungeon's current status.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;
using UnityEngine.UI;

// 모험 Dungeon의 클리어 관련 관리
public class AdventDungeonDataManager
{
    private gartaVel.Engine.Time.UTCDateTime adventDungeonClearedTime;
    private int adventDungeonClearedCount;

    public AdventDungeonDataManager()
    {
    }

    public int AdventDungeonClearedCount
    {
        get
        {
            // The count resets when the last clear was on a different day from today, or more than
            // 24 hours ago. For example, a clear at 23:00 read at 01:00 the next day falls on a
            // different day, so the count becomes 0. The reset is stored, not only returned.
            if (!TimeManager.IsTheSameDay(adventDungeonClearedTime, TimeManager.Today())
                || TimeManager.Now().Subtract(adventDungeonClearedTime).TotalHours > 24)
            {
                adventDungeonClearedCount = 0;
            }
            return adventDungeonClearedCount;
        }
        private set
        {
            adventDungeonClearedCount = value;
        }
    }

    public void Init(Inn.Network.API.Definitions.PacketInfo.AccountInfo info)
    {
        UpdateRealTimeEvents();
    }

    private void UpdateRealTimeEvents()
    {
        var adventSpec = GameInstance.Instance.AdventSpecManager;
        switch (adventSpec.AdventDungeonStatus)
        {
            case AdventStatus.PREPARING:
                {
                    // No event is registered when no next prepare time is set.
                    if (adventSpec.NextPrepareTime == gartaVel.Engine.Time.UTCDateTime.MinValue)
                    {
                        return;
                    }

                    // At the prepare time, shows the prepare entry and hides the dungeon entries.
                    GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(
                        adventSpec.NextPrepareTime,
                        () =>
                        {
                            MenuPanel.Instance.InnMenuController.AdventPrepare.SetActive(true);
                            MenuPanel.Instance.InnMenuController.AdventDungeon.SetActive(false);
                            MainViewTargetGroupController.Instance.ScenarioDungeonView.WorldMap.AdventDungeon.SetActive(false);
                        }
                    );
                }
                break;
            case AdventStatus.ENTERING:
                {
                    // When preparation ends, hides the prepare entry and shows the dungeon in both
                    // the menu and the world map.
                    GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(
                        adventSpec.FinishPrepareTime,
                        () =>
                        {
                            MenuPanel.Instance.InnMenuController.AdventPrepare.SetActive(false);
                            MenuPanel.Instance.InnMenuController.AdventDungeon.SetActive(true);
                            MainViewTargetGroupController.Instance.ScenarioDungeonView.WorldMap.AdventDungeon.SetActive(true);

                            // 던전 Open
                        }
                    );
                }
                break;
            case AdventStatus.RUNNING:
                {
                    // When the dungeon finishes, hides every advent entry. Any other status
                    // registers nothing.
                    GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(
                        adventSpec.FinishDungeonTime,
                        () =>
                        {
                            MenuPanel.Instance.InnMenuController.AdventPrepare.SetActive(false);
                            MenuPanel.Instance.InnMenuController.AdventDungeon.SetActive(false);
                            MainViewTargetGroupController.Instance.ScenarioDungeonView.WorldMap.AdventDungeon.SetActive(false);

                            // 던전 닫음
                        }
                    );
                }
                break;
        }
    }

    public void SetClearedTime(gartaVel.Engine.Time.UTCDateTime time)
    {
        this.adventDungeonClearedTime = time;
    }

    // AdventDungeon의 클리어 정보를 설정
    public void SetClearedCount(int count)
    {
        AdventDungeonClearedCount = count;
    }
}
