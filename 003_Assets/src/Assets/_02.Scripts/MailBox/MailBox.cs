/*
 * Keeps the client's copy of the mail list and raises MailListUpdated whenever it changes. The
 * constructor schedules a refresh every five minutes. UpdateNow replaces the list with the
 * server's. RunAction sends actions for the chosen mails and drops each mail that came back in the
 * results.
 */
using Inn.Client.Network.Definitions;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets._02.Scripts.MailBox
{
    public class MailBox
    {
        public MailBox()
        {            
            // Repeats every five minutes starting from now, and each tick fetches the full list
            // again.
            GameInstance.Instance.RealTimeEventManager.RegisterPermanentEvent(TimeManager.Now(), TimeSpan.FromMinutes(5), () => { UpdateNow(); });
            MailList = new List<MailInfoViewOnly>();
        }
        public event Action MailListUpdated;
        public List<MailInfoViewOnly> MailList { get; private set; }

        public void RunAction(long[] mailIdList, Action<MailActionResult[]> onComplete)
        {
            GameInstance.Instance.Network.MailBox.RunAction(mailIdList, (MailActionResult[] ret) =>
            {
                // The caller's callback runs before the list is pruned, so MailList still contains
                // the acted-on mails at that point.
                onComplete(ret);
                var executedMailIdList = ret.Select(x => x.MailID).ToList();
                // Only mails that have a result are removed. Ids that were sent but are missing
                // from the results stay in the list.
                MailList = MailList.Where(mail => !executedMailIdList.Any(executedId => mail.ID == executedId)).ToList();
                if (MailListUpdated != null)
                {
                    MailListUpdated();
                }
            }, failureType => FailoverActions.Ignore); 
        }

        public void UpdateNow(Action onComplete = null)
        {
            GameInstance.Instance.Network.MailBox.GetAll((List<MailInfoViewOnly> ret) =>
            {
                // The list is replaced as a whole, not merged, before the callback, menu icon and
                // listeners run.
                MailList = ret;
                if (onComplete != null) { onComplete(); }
                MenuPanel.Instance.InnMenuController.UpdateNewMailIcon();
                if (MailListUpdated != null)
                {
                    MailListUpdated();
                }
            });
        }
    }
}
