using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Client.Network.Services {
    /// <summary>
    /// Equip, unequip, disassemble and reinforce build their request objects here from plain
    /// arguments. The modify calls pass caller-built requests through unchanged.
    /// </summary>
    public class Item {
        private RawClientRequestHelper client;

        public Item(RawClient rawClient) {
            this.client = rawClient.RequestHelper;
        }

        /// <summary>
        /// 영웅을 장착하는 메소드
        /// 단일 장착 or 다중 장착에 대해 지원
        /// </summary>
        /// <param name="heroID">영웅 인스턴스 ID</param>
        /// <param name="itemIDs">아이템 ID의 List</param>
        /// <param name="callback">영웅 장착에 대한 후속 처리</param>
        public void Equip(long heroID, List<long> itemIDs, CallbackDelegate callback) {
            // The list reference goes into the request as is, so an empty or null list is not
            // rejected here.
            client.RequestWithLoading<ItemEquipInfo>(
                "/item/equip",
                new ItemEquipInfo() { HeroID = heroID, ItemIDs = itemIDs },
                callback);
        }

        /// <summary>
        /// 영웅을 탈착하는 메소드
        /// </summary>
        /// <param name="heroID">영웅 인스턴스 ID</param>
        /// <param name="slotIndex">0~7 0~3 weapon, 4~7 accessory</param>
        /// <param name="callback">영웅 탈착에 대한 후속 처리</param>
        public void Unequip(long heroID, int slotIndex, int useGold, CallbackDelegate callback) {
            // slotIndex is forwarded as EquippedItemIndex with no range check, so the 0 to 7 split
            // in the doc is not enforced by this method.
            client.RequestWithLoading<ItemUnequipInfo>(
                "/item/unequip",
                new ItemUnequipInfo() { HeroID = heroID, EquippedItemIndex = slotIndex, UseGold = useGold },
                callback);
        }

        /// <summary>
        /// 주어진 장비 ItemID List를 분해한다.
        /// </summary>
        /// <param name="itemIdList">분해할 장비 ItemID List</param>
        public void Disassemble(List<long> itemIdList, CallbackDelegate<DisassembledEquipmentsInfo> callback) {
            client.RequestWithLoading<DisassembleEquipmentsRequestInfo, DisassembledEquipmentsInfo>(
                "/item/disassemble",
                new DisassembleEquipmentsRequestInfo() { DisassembleEquipmentIdList = itemIdList },
                callback);
        }

        /// <summary>
        /// 장비를 강화하는 메소드
        /// </summary>
        /// <param name="itemId">Item id(int)</param>
        /// <param name="materials">선택한 재료</param>
        /// <param name="callback">장비 강화의 결과</param>
		public void Reinforce(long itemId, Dictionary<int, int> materials, CallbackDelegate<ReinforceEquipmentPermitInfo> callback) {
            // The material dictionary is passed through untouched as UsedMaterials.
            client.RequestWithLoading<ReinforceEquipmentRequestInfo, ReinforceEquipmentPermitInfo>(
                "/item/reinforce",
                new ReinforceEquipmentRequestInfo() {
                    EquipmentId = itemId,
                    UsedMaterials = materials
                },
                callback
            );
        }

        /// <summary>
        /// 장비 개조를 시작할 때 요청하는 메소드
        /// </summary>
        /// <param name="info">개조 시작 요청 정보</param>
        /// <param name="callback">장비의 개조 시작 결과</param>
        public void ModifyBegin(ModifyWorkBeginRequestInfo info, CallbackDelegate<ModifyWorkInfo> callback) {
            client.RequestWithLoading<ModifyWorkBeginRequestInfo, ModifyWorkInfo>(
                "/item/modifybegin",
                info,
                callback);
        }

        /// <summary>
        /// 장비 개조 시간을 가속할때 클라이언트에서 호출하는 메소드
        /// </summary>
        /// <param name="info">개조 가속 요청 정보</param>
        /// <param name="callback">장비의 개조 가속 결과</param>
        public void ModifyBoost(ModifyWorkBoostRequestInfo info, CallbackDelegate callback) {
            // Boost and cancel use a callback with no result type. Begin and done instead return
            // ModifyWorkInfo and ModifyWorkDonePermitInfo.
            client.RequestWithLoading<ModifyWorkBoostRequestInfo>(
                "/item/modifyboost",
                info,
                callback);
        }

        /// <summary>
        /// 장비 개조를 취소할 때 요청하는 메소드
        /// </summary>
        /// <param name="info">개조 취소 요청 정보</param>
        /// <param name="callback">장비의 개조 취소 결과</param>
        public void ModifyCancel(ModifyWorkCancelRequestInfo info, CallbackDelegate callback) {
            client.RequestWithLoading<ModifyWorkCancelRequestInfo>(
                "/item/modifycancel",
                info,
                callback);
        }

        /// <summary>
        /// 장비 개조를 완료했을 때 요청하는 메소드
        /// </summary>
        /// <param name="info">개조 완료 요청 정보</param>
        /// <param name="callback">장비의 개조 완료 결과</param>
        public void ModifyDone(ModifyWorkDoneRequestInfo info, CallbackDelegate<ModifyWorkDonePermitInfo> callback) {
            client.RequestWithLoading<ModifyWorkDoneRequestInfo, ModifyWorkDonePermitInfo>(
                "/item/modifydone",
                info,
                callback);
        }

        /// <summary>
        /// 재료 장비의 주 옵션 값을 대상 장비로 옮김
        /// </summary>
        /// <param name="targetInstanceID">사용할 재료 장비 instance ID</param>
        public void Evolution(long targetInstanceID, CallbackDelegate<ItemInfo> callback) {
            // The instance ID alone is the request body, with no wrapper object.
            client.RequestWithLoading<long, ItemInfo>(
                "/item/evolution",
                targetInstanceID,
                callback);
        }


        /// <summary>
        /// 재능 옵션을 다시 재화
        /// </summary>
        public void Reclassify(ReclassifyRequestInfo info, CallbackDelegate<ItemInfo> callback) {
            client.RequestWithLoading<ReclassifyRequestInfo, ItemInfo>(
                "/item/reclassify",
                info,
                callback);
        }
    }
}
