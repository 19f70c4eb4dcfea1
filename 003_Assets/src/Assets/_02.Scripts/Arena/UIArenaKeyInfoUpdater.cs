/*
 * Shows the arena ticket count out of 5 and a countdown to the next ticket, refilling tickets
 * locally each frame in Update. UpdateForm only stores the status. Update then reads and changes
 * that same ArenaStatusInfo object, so the caller's copy sees the added tickets and the new supply
 * time. OnTicketCountModified reports each new count.
 */
using System;
using Inn.Network.API.Definitions.PacketInfo;
using gartaVel.Engine.Time;

namespace Assets._02.Scripts.Arena
{
    public class UIArenaKeyInfoUpdater : UnityEngine.MonoBehaviour
    {
        public UILabel ArenaKeyChargeTimeLabel;
        public UILabel ArenaKeyCountLabel;

        ArenaStatusInfo currentStatus;

        public event Action<int> OnTicketCountModified;

        public void UpdateForm(ArenaStatusInfo status)
        {
            this.currentStatus = status;
        }

        void Update()
        {

            // The count label is cleared first, so it stays empty until UpdateForm supplies a
            // status.
            this.ArenaKeyCountLabel.text = String.Empty;

            if (this.currentStatus != null)
            {
                this.ArenaKeyCountLabel.text = String.Format("{0}/{1}", currentStatus.Ticket, 5);
            
                if (this.currentStatus.Ticket >= 5)
                {
                    ArenaKeyChargeTimeLabel.text = String.Empty;
                }
                else
                {
                    TimeSpan time = currentStatus.NextTicketSupplyTime - TimeManager.Now();

                    // While the supply time is still ahead, one second is added before formatting,
                    // so 4 min 9.5 s left shows "4:10".
                    if (currentStatus.NextTicketSupplyTime > TimeManager.Now())
                    {
                        TimeSpan timeAdd = time.Add(new TimeSpan(10000000));
                        ArenaKeyChargeTimeLabel.text = String.Format("{0:0}:{1:00}", timeAdd.Minutes, timeAdd.Seconds);
                    }
                    else
                    {
                        // Once the supply time has passed, one ticket is added and the next supply
                        // is set 30 minutes from now; at 5 tickets the countdown label is blanked
                        // instead.
                        currentStatus.NextTicketSupplyTime = TimeManager.Now().AddMinutes(30);
                        currentStatus.Ticket++;

                        if (OnTicketCountModified != null)
                            OnTicketCountModified(currentStatus.Ticket);
                    }
                }
            }
        }
    }
}
