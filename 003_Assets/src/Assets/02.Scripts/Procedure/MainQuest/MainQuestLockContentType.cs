/// <summary>
/// Contents that stay locked until a main quest opens them (a main quest spec of OpenContentType LockContent names one in OpenContentValue).
/// </summary>
public enum MainQuestLockContentType
{
    TrainingRoom_Evo_Skl,
    TrainingRoom_Trn,
    BlackSmith_Evo_Mod,
    HonorShop,
    CashShop,
}
