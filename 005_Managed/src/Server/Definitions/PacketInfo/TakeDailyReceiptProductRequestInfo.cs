/*
 * Request naming the product index whose daily receipt to take.
 */
namespace Server.Definitions.PacketInfo
{    
    public class TakeDailyReceiptProductRequestInfo
    {
        public int ProductIndex;
    }
}
