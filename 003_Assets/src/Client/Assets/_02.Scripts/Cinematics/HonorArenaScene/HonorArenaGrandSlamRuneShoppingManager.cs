/*
 * Holds in RuneSpec the Super Grand Slam rune offered for sale. The rune is taken from cached
 * account data when a new rune is flagged; otherwise it is fetched from the server, stored, and
 * then resolved. RuneSpec is null while the request is pending and after OnRuneBought.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;

public class HonorArenaGrandSlamRuneShoppingManager
{
    public ItemGenBaseSpec RuneSpec { get; private set; }

    public HonorArenaGrandSlamRuneShoppingManager()
    {
    }

    public void CheckSuperGrandSlamRuneToSell()
    {
        if (GameInstance.Instance.PlayerData.AccountData.HasNewHonorArenaSuperGrandSlamRune)
        {
            int index = GameInstance.Instance.PlayerData.AccountData.HonorArenaSuperGrandSlamRuneUniqueIndex;
            RuneSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(index);
        }
        else
        {
            GetRuneInfo();
        }
    }

    private void GetRuneInfo()
    {
        // Cleared before the request, so callers see no rune until the callback resolves one; it
        // stays null if the refreshed data flags no new rune.
        RuneSpec = null;

        GameInstance.Instance.Network.HonorArena.GetSuperGrandSlamRune(new CallbackDelegate<HonorArenaSuperGrandSlamRuneInfo>(info =>
        {
            GameInstance.Instance.PlayerData.AccountData.SetHonorArenaRuneInfo(info);
            if (GameInstance.Instance.PlayerData.AccountData.HasNewHonorArenaSuperGrandSlamRune)
            {
                int index = GameInstance.Instance.PlayerData.AccountData.HonorArenaSuperGrandSlamRuneUniqueIndex;
                RuneSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(index);
            }
        }));
    }

    public void OnRuneBought()
    {
        RuneSpec = null;
    }
}
