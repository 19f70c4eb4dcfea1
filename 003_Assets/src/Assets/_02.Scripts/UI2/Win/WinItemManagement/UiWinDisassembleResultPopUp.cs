/*
 * Shows the materials produced by a disassembly in a popup pushed onto the window stack. Create
 * stores the item-to-count dictionary before calling Show. Awake fills the fixed labels, and Start
 * maps each dictionary entry onto one of the preset result icons.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Utils.StringUtil;
using Vanilla.Core.Network.Response;


namespace Assets._02.Scripts.UI2.Win.WinItemManagement
{    /// <summary>
	/// 장비 분해 결과창
	/// </summary>
    public class UiWinDisassembleResultPopUp : UiWindow
    {
        // UI 컨트롤
        public UILabel TitleLabel;
        public UILabel SubTitleLabel;
        public StandardIconDefaultHolders ResultIcons;
        public UILabel ConfirmButtonText;

        /// <summary>
        /// Each key is passed to FindBaseSpec and each value is shown as the count. Start reads
        /// this field, so it has to be assigned before Start runs, which Create does right after
        /// pushing the window.
        /// </summary>
        private Dictionary<int, int> Result;

        public static UiWinDisassembleResultPopUp Create(Dictionary<int, int> result)
        {
            UiWinDisassembleResultPopUp window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/WinDisassembleResultPopUp") as UiWinDisassembleResultPopUp;
            window.Result = result;
            window.Show();

            return window;
        }

        private void Awake()
        {
            TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
            SubTitleLabel.text = ConstString.UI_Blacksmith_DisassembleResultSubTitle;
            ConfirmButtonText.text = ConstString.Confirm;
        }

        private void Start()
        {
            var itemInfos = Result.ToArray();
            var itemGenSpec = GameInstance.Instance.ItemGenSpec;
            // Icons are filled in the dictionary's enumeration order. If there are more entries
            // than icons, the extra entries are not shown. If there are fewer entries, the
            // remaining icons are left as they were.
            for (int i = 0; i < ResultIcons.Icons.Count; i++)
            {
                if (i >= itemInfos.Length)
                {
                    break;
                }

                var itemInfo = itemInfos[i];
                var itemGenBaseSpec = itemGenSpec.FindBaseSpec(itemInfo.Key);
                ResultIcons.Icons[i].UpdateFrom(itemGenBaseSpec, itemInfo.Value, false);
            }
        }
    }
}
