/*
 * Fills the quest list and hands it to the list content in a single SetData call. The list starts
 * with an entry whose Request is null, followed by each purchased request from the current
 * commission list in that list's order.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestInfo : MonoBehaviour
{
		public UILabel ListTitleLabel;
		public AdvenceListContent ListContent;

		private void Start ()
		{
				ListTitleLabel.text = ConstString.UI_QuestListTitle;
		}

		public void Init ()
		{
				List<object> listData = new List<object> ();
				// 뭔가 사연이 있는 첫 칸.
				QuestListItem.QuestListData frontdata = new QuestListItem.QuestListData {Request = null};
				listData.Add (frontdata);

				PubRequestDataManager commissionData = GameInstance.Instance.PlayerData.PubRequestDataManager;
				foreach (var request in commissionData.CurrentCommissionList) {
						if (request.IsPurchased) {
								QuestListItem.QuestListData data = new QuestListItem.QuestListData {Request = request};
								listData.Add (data);
						}
				}

				ListContent.SetData (listData);
		}
}
