using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;

using gartaVel.Engine.Gacha;

/// <summary>
/// Declared outside any namespace, so it lives in the global namespace, unlike the other spec
/// classes.
/// </summary>
public class AdvertiseSpec
{
    public int UniqueIndex;
    public string UiNameID;                 // 제목
    public string UiSubText;                // 보조텍스트

    public string IconName;                 // 아이콘 이미지명
    public AdsRewardType RewardType;        // 보상 타입

    public GachaTable<AdvertiseGachaSpec> GachaTable;
}

public class AdvertiseGachaSpec
{
    public AdsRewardType RewardType;
    public int GachaValue;                  // 보상 
    public int GachaValueFrequency;         // 가중치
    public int ItemMinCount;                // 아이템 보상의 경우 최소갯수
    public int ItemMaxCount;                // 아이템 보상의 경우 최대갯수
}
