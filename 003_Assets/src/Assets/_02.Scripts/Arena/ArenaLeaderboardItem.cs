/*
 * A leaderboard row that keeps the ArenaRankerShortProfile given to OnSetItemData. Update redraws
 * the row from that profile on every frame: rank, trophy, name, score and mascot icon. Clicking
 * the mascot fetches that ranker's party from the regular or honor arena service and opens the
 * user info popup with it.
 */
using System.Linq;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using gartaVel.Resources;
using UnityEngine;

namespace Assets._02.Scripts.Arena
{
public class ArenaLeaderboardItem : BaseListItem
{
	public UITexture MascotIcon;
	public UISprite TrophySprite;
	
	public UILabel RankLabel;
	public UILabel NameLabel;
	public UILabel ScoreLabel;

	/// <summary>
	/// This is null until OnSetItemData supplies a profile, and also when the object passed is not
	/// an ArenaRankerShortProfile; Update draws nothing while it is null.
	/// </summary>
	private ArenaRankerShortProfile connectedData = null;

	private void Update()
	{
		if (connectedData != null)
		{
			if (connectedData.Mascot != null)
			{
				if (MascotIcon != null)
				{
					// First throws if no friend spec shares both the mascot's SetID and Grade.
					var heroSpec = GameInstance.Instance.HeroSpec.FriendList.First(
						r => r.SetID == connectedData.Mascot.SetID && r.Grade == connectedData.Mascot.Grade);

					GameInstance.Instance.ResourceManager.StartCoroutine(
						GameInstance.Instance.FaceIconTextureResourceManager.SetTextureCoroutine(
							MascotIcon, heroSpec.FaceIconName));
				}
			}

			RankLabel.text = string.Format(ConstString.UI_Pvp_RankFormat, connectedData.Rank + 1);
			
			// Rank is zero-based, so ranks 0 to 2 show as first to third. Those top three move the
			// label down to y -35 next to their trophy; every other rank sits at y 0 with an empty
			// trophy sprite.
			if(connectedData.Rank + 1 > 3)
			{
				RankLabel.transform.localPosition =
					new Vector3(RankLabel.transform.localPosition.x, 0, RankLabel.transform.localPosition.z);
			}
			else
			{
				RankLabel.transform.localPosition =
					new Vector3(RankLabel.transform.localPosition.x, -35f, RankLabel.transform.localPosition.z);
			}

			switch (connectedData.Rank)
			{
				case 0:
					TrophySprite.spriteName = "ui_icn_achievement_gold";
					break;
				case 1:
					TrophySprite.spriteName = "ui_icn_achievement_silver";
					break;
				case 2:
					TrophySprite.spriteName = "ui_icn_achievement_copper";
					break;
				default:
					TrophySprite.spriteName = string.Empty;
					break;
			}

			NameLabel.text = connectedData.UserName;
			ScoreLabel.text = string.Format(ConstString.UI_Pvp_PointFormat, connectedData.Score);
		}
	}

	public override void OnSetItemData(int index, object obj)
	{
		base.OnSetItemData(index, obj);
		connectedData = obj as ArenaRankerShortProfile;
	}

	public void OnMascotClicked()
	{
		// An AchievedSeasonIndex of 0 picks the regular arena service; any other value picks the
		// honor arena.
		if (connectedData.AchievedSeasonIndex == default(int))
		{
			GameInstance.Instance.Network.Arena.GetPartyInfo(connectedData.UserID,
				delegate(ArenaPlayerInfo enemyInfo) { UIWinPopUpArenaUserInfo.Create(enemyInfo);});
		}
		else
		{
			GameInstance.Instance.Network.HonorArena.GetPartyInfo(connectedData.UserID,
				delegate(ArenaPlayerInfo enemyInfo) { UIWinPopUpArenaUserInfo.Create(enemyInfo);});
		}
	}
}
}
