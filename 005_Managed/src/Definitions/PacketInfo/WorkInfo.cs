using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Time;
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// 제작으로 생성된 아이템은 장착해서 만들 수 없다
    /// </summary>
    public class ModifyWorkInfo
    {

        /// <summary> 세공 인스턴스</summary> 
        public long InstanceID;
        /// <summary>
        /// 세공 시간 단축에 소비된 골드
        /// </summary>
        public int UsedGold;

        /// <summary>
        /// 인벤토리 아이템인지, 착용 아이템인지
        /// </summary>
        public bool IsEquipped;

        /// <summary>IsEquipped가 true일 때만 세팅된다</summary>
        public long OwnerHeroId;

        /// <summary>IsEquipped가 true일 때만 세팅된다</summary>
        public int EquippedSlotIndex;

        /// <summary> 세공 대상 아이템 인스턴스 </summary> 
        public long ItemInstanceID;

        /// <summary> 'Blacksmith 기능 개선' 변경사항. 세공 대상 아이템이 지닌 옵션들 중 고정된 옵션들 표시. </summary>
        public bool[] OptionFixedStatus;

        /// <summary> 세공 시 투입된 영웅 </summary> 
        public List<long> WorkersID;

        /// <summary> 세공 시 대장간에 건설되어 있던 레벨 </summary> 
        public int BlacksmithLevel;

        /// <summary> 세공 대상 아이템의 등급 </summary> 
        public Rarity Rarity;
        /// <summary>
        /// 작업 소요 시간
        /// </summary>
        public int WorkDurationInSecond;
        /// <summary>
        /// Both ends are stored. WorkDurationInSecond is held apart, so the duration need not be
        /// worked out from them.
        /// </summary>
        public UTCDateTime StartTime;
        public UTCDateTime FinishTime;

        /// <summary>
        /// starttime, finishtime을 서버에서 다시 계산하지 않고, 스펙을 참조하여 소환된 소요시간
        /// </summary>
        public int WorkDurationInSecondInSpec;

        /// <summary>
        /// 작업대 번호, 1,2,3번 중 하나
        /// </summary>
        public int WorkbenchIndex;
    }

    /// <summary> 
    /// 일반 세공 [장비 단일 또는 Work 리스트의 첫번째 주문서]. 
    /// 성공 시 인벤에 그 결과로 생성된 아이템이 '추가' 되었음을 알려준다. (기존에 사용했던 장비 아이템은 WioModificationPermitInfo에 명시된다.)
    /// </summary> 
    public class ModifyWorkBeginRequestInfo
    {
        /// <summary>
        /// 인벤토리 아이템인지, 착용 아이템인지
        /// </summary>
        public bool IsEquipped;

        /// <summary>IsEquipped가 true일 때만 세팅된다</summary>
        public long OwnerHeroId;

        /// <summary>IsEquipped가 true일 때만 세팅된다</summary>
        public int EquippedSlotIndex;

        /// <summary> 세공 대상 아이템 인스턴스 </summary> 
        public long ItemInstanceID;

        /// <summary> 'Blacksmith 기능 개선' 변경사항. 세공 대상 아이템이 지닌 옵션들 중 고정된 옵션들 표시. </summary>
        public bool[] OptionFixedStatus;

        /// <summary> 작업대 번호, 1,2,3번 중 하나</summary>
        public int WorkbenchIndex;
        /// <summary> 작업 시 투입된 영웅 </summary> 
        public List<long> WorkersID;
    }

    /// <summary> 작업 시간 단축 [장비 단일] 요청. </summary> 
    public class ModifyWorkBoostRequestInfo
    {
        /// <summary> 장비의 세공 인스턴스</summary> 
        public long WorkID;
    }

    /// <summary> 작업 취소 [장비 단일] 요청. </summary> 
    public class ModifyWorkCancelRequestInfo
    {
        /// <summary> 장비의 세공 인스턴스 </summary>
        public long WorkID;
    }
    
    /// <summary> 세공 완료 [장비 단일] 요청. </summary> 
    public class ModifyWorkDoneRequestInfo
    {
        /// <summary> 장비의 세공 인스턴스 </summary>
        public long WorkID;
        /// <summary>
        /// This flag is carried with WorkID in the done request.
        /// </summary>
        public bool InstantComplete;
    }

    /// <summary> 세공 완료 시의 결과 </summary> 
    public class ModifyWorkDonePermitInfo
    {
        /// <summary> 결과로 나온 장비의 정보 </summary> 
        public ItemInfo Modified;

        /// <summary>
        /// These are the option-fixed flags held before the work, sent next to the result in
        /// Modified.
        /// </summary>
        public bool[] OldOptionFixedInfo;
        public int BlacksmithPointIncrement;
        public int UsedGem;
    }

    public class ReclassifyRequestInfo
    {
        public long ItemInstanceID;
        /// <summary>
        /// The catalyst is named by spec index, not by instance id.
        /// </summary>
        public int CatalystSpecIndex;
    }
}
