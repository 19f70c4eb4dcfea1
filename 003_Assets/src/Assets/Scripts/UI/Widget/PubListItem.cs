/*
 * Drives one row of the pub commission list. It renders a PubRequest's title, client and clear
 * condition, and sets the detail, receive and complete buttons to match whether the request was
 * bought, finished or canceled. The list calls OnSetItemData with a Data wrapper, which leads to
 * Init. The button handlers then forward to PubRequestDataManager to start, complete or cancel the
 * commission, and CheckRequestCompleted asks that manager whether the current progress meets the
 * spec. Awake fills the fixed labels once.
 */
using System;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class PubListItem : BaseListItem
{
		public UILabel CommissionTitle;
		public UILabel ClientName;
		public UILabel CommissionClearCondition;
		public GameObject CompleteMark;
		public GameObject Fader;
		public UILabel CompleteLabel;
		public UILabel CancelLabel;
		public UIButton DetailViewButton;
		public UIButton ReceiveButton;
		public UIButton CompleteButton;
		public UILabel DetailViewButtonLabel;
		public UILabel ReceiveButtonLabel;
		public UILabel CompleteButtonLabel;
		public UILabel CancelButtonLabel;

		private int useGoldValue = 0;
		private PubRequest commission;
		/// <summary>
		/// Copied from commission.IsPurchased in Init; it picks the button set both in Init and in
		/// the non-complete branch of ShowCommissionStatus.
		/// </summary>
		private bool isActivated;

		public override void OnSetItemData (int index, System.Object obj)
		{
				base.OnSetItemData (index, obj);
				// obj must be a Data; any other type makes the as-cast yield null, and reading
				// data.Request then throws NullReferenceException.
				Data data = obj as Data;
				Init (data.Request);
		}

		private void Awake ()
		{
				DetailViewButtonLabel.text = ConstString.UI_PubCommissionDetailView;
				ReceiveButtonLabel.text = ConstString.UI_PubCommissionReceive;
				CompleteButtonLabel.text = ConstString.UI_PubCommissionGetReward;
				CancelButtonLabel.text = ConstString.ToCancel;
				CompleteLabel.text = ConstString.UI_CompletedCommission;
				CancelLabel.text = ConstString.UI_CanceledCommission;
		}

		public void Init (PubRequest c)
		{
				commission = c;
				isActivated = commission.IsPurchased;
				useGoldValue = commission.Spec.RequireGold;
				Fader.SetActive (false);
				// Grouped quests get a header and a progress suffix; e.g. QuestGroupLine 2 with
				// QuestGroupLineMax 3 yields "<header> <title> 2/3".
				if (commission.Spec.QuestGroupLineMax > 1) {
						CommissionTitle.text = string.Format ("{0} {1} {2}/{3}", 
		                                    ConstString.UI_GroupQuestHeader, 
		                                    GameInstance.Instance.PubRequestTitleLang.FindByName (commission.Spec.UiNameID),
		                                    commission.Spec.QuestGroupLine, 
		                                    commission.Spec.QuestGroupLineMax);
				} else {
						CommissionTitle.text = GameInstance.Instance.PubRequestTitleLang.FindByName (commission.Spec.UiNameID);
				}
				ClientName.text = GameInstance.Instance.PubRequestClientLang.FindByName (commission.Spec.RequestClientDescriptID);

				CompleteMark.gameObject.SetActive (false);
				UpdateRequestCondition ();
				// A bought request keeps only the detail button, plus the complete button if the
				// progress check passes; an unbought one offers detail and receive.
				if (isActivated) {
						DetailViewButton.gameObject.SetActive (true);
						ReceiveButton.gameObject.SetActive (false);
						CompleteButton.gameObject.SetActive (false);
						CheckRequestCompleted ();
				} else {
						DetailViewButton.gameObject.SetActive (true);
						ReceiveButton.gameObject.SetActive (true);
						CompleteButton.gameObject.SetActive (false);
				}
				// Status is applied last so it overrides the buttons chosen above. Complete hides
				// all buttons and shows the mark and fader. Cancel re-applies the bought or
				// unbought set, which also hides the complete button.
				if (commission.IsCompleted) {
						ShowCommissionStatus (CommissionResultType.Complete);
				} else if (commission.IsCanceled) {
						ShowCommissionStatus (CommissionResultType.Cancel);
				}
		}

		private void UpdateRequestCondition ()
		{
				string condition = RequestConditionStringMaker.GetClearCondition (commission.Spec);
				CommissionClearCondition.text = string.Format (ConstString.UI_QuestClearConditionFormat, condition);
		}

		/// <summary>
		/// Only Complete has its own branch; Cancel and Progress fall to the default, which
		/// restores the buttons for the bought or unbought state.
		/// </summary>
		private void ShowCommissionStatus (CommissionResultType type)
		{
				switch (type) {
				case CommissionResultType.Complete:
						DetailViewButton.gameObject.SetActive (false);
						ReceiveButton.gameObject.SetActive (false);
						CompleteButton.gameObject.SetActive (false);
						CompleteMark.SetActive (true);
						Fader.SetActive (true);
						break;
				default:
						if (isActivated) {
								DetailViewButton.gameObject.SetActive (true);
								ReceiveButton.gameObject.SetActive (false);
								CompleteButton.gameObject.SetActive (false);
						} else {
								DetailViewButton.gameObject.SetActive (true);
								ReceiveButton.gameObject.SetActive (true);
								CompleteButton.gameObject.SetActive (false);
						}
						break;
				}
		}

		public void OnDetailViewButtonClicked ()
		{
				UpdateRequestCondition ();
				UiWinPopUpPubCommisionDetail.Create (commission.Spec);
		}

		public void OnReceiveButtonClicked ()
		{
				UpdateRequestCondition ();
				ReceiveButton.gameObject.SetActive (false);
				// The completion check runs right after starting, so a request whose condition is
				// already met shows its complete button straight away.
				GameInstance.Instance.PlayerData.PubRequestDataManager.StartCommission (commission);
				CheckRequestCompleted ();
		}

		private void CheckRequestCompleted ()
		{
				bool isSuccess = GameInstance.Instance.PlayerData.PubRequestDataManager.CheckRequestCompleted (commission.Spec, commission.CurrentProgress);
				if (isSuccess) {
						CompleteButton.gameObject.SetActive (true);
						// A met condition also flags a new event on the pub entry of the bottom
						// menu.
						GameInstance.Instance.GlobalObjects.InnBottomMenu.SetNewEvent (MenuItemType.Pub);
				} else {
						CompleteButton.gameObject.SetActive (false);
				}

		}

		public void OnCompleteButtonClicked ()
		{
				UpdateRequestCondition ();
				ClientName.gameObject.SetActive (true);
				ReceiveButton.gameObject.SetActive (true);
				CompleteButton.gameObject.SetActive (false);
				PubRequestSpec requestSpec = commission.Spec;
				switch (requestSpec.RequestType) {
				case Inn.Network.API.Definitions.Spec.PubRequestType.ITEM:
						// ItemID and Number are parallel lists: entry i removes Number[i] of item
						// ItemID[i], so Number needs at least as many entries as ItemID. MONSTER
						// and HIGHSCORE requests remove nothing.
						for (int i = 0; i < requestSpec.CollectingSpec.ItemID.Count; i++) {
								int id = requestSpec.CollectingSpec.ItemID [i];
								int amount = requestSpec.CollectingSpec.Number [i];
								GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem (id, amount);
						}
						break;
				case Inn.Network.API.Definitions.Spec.PubRequestType.MONSTER:
						break;
				case Inn.Network.API.Definitions.Spec.PubRequestType.HIGHSCORE:
						break;
				}

				// The flags change before the manager is told, so CompleteCommission sees the
				// request as completed and no longer purchased. ShowCommissionStatus then sets the
				// final button state, hiding the buttons switched on above.
				commission.IsCompleted = true;
				commission.IsPurchased = false;
				ShowCommissionStatus (CommissionResultType.Complete);
				GameInstance.Instance.PlayerData.PubRequestDataManager.CompleteCommission (commission);
		}

		public void OnCancelButtonClicked ()
		{
				UpdateRequestCondition ();
				// The status change and CancelCommission run only when the popup invokes this
				// callback.
				UiWinSimpleConfirm.CreateB1 (
						ConstString.UI_CancelPubCommission, 
						() => {
				ReceiveButton.gameObject.SetActive (true);
				ShowCommissionStatus (CommissionResultType.Cancel);
				GameInstance.Instance.PlayerData.PubRequestDataManager.CancelCommission (commission);
		});
		}

		public class Data
		{
				public PubRequest Request;
		}
	
		private enum CommissionResultType
		{
				Progress,
				Complete,
				Cancel
		}

}
