public class DailyReceiptProductServiceManager
{
}
