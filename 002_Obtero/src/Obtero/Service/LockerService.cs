/*
 * Sends locker actions to the backend through ApplicationLogic.Instance.Execute: equipping game
 * and avatar items, switching or renaming saved equipment sets, using recovery items and setting
 * lock flags. Each method builds a typed request and adds only the parameters it needs. On a
 * successful reply it copies the returned data into the shared MyUserData.Instance and then calls
 * onSuccess. On failure it passes the Metadata to onFailure and leaves local state unchanged.
 * Local data therefore changes only after the server accepts the action, so callers should read
 * MyUserData from inside onSuccess.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class LockerService : LockerServiceGenerated
    {
        #region GameItemEquip APIコール
        /// <summary>
        /// Each slot id is sent only when it has a value greater than zero, so null, zero and
        /// negative ids leave their key out of the request. For example, batId 12 with gloveId 0
        /// sends bat_id=12 and no glove_id. priority follows the same rule.
        /// </summary>
        public override void GameItemEquip(int? priority, long? batId, long? gloveId, long? spikeId, OnSuccessGameItemEquip onSuccess, OnFailure onFailure)
        {
            var req = new LockerGameItemEquipRequest();
            if (priority.HasValue)
            {
                if (priority.HasValue && priority > 0)
                {
                    req.parameters.Add("priority", priority.Value);
                }
            }
            if (batId.HasValue)
            {
                if (batId.HasValue && batId > 0)
                {
                    req.parameters.Add("bat_id", batId.Value);
                }
            }
            if (gloveId.HasValue)
            {
                if (gloveId.HasValue && gloveId > 0)
                {
                    req.parameters.Add("glove_id", gloveId.Value);
                }
            }
            if (spikeId.HasValue)
            {
                if (spikeId.HasValue && spikeId > 0)
                {
                    req.parameters.Add("spike_id", spikeId.Value);
                }
            }
            // The reply carries the refreshed game items and players. They replace the local
            // copies before onSuccess runs, so the callback already sees the new equipment.
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    LockerGameItemEquipResponse res = metadata.backendResult.responseObject.GetContent<LockerGameItemEquipResponse>();
                    MyUserData.Instance.UpdateGameItemEquip(res.userGameItems, res.players);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region GameItemEquipRecommend APIコール
        /// <summary>
        /// Sends a request with no parameters. The reply goes through the same UpdateGameItemEquip
        /// step as a manual equip, and onSuccess gets no arguments, so callers read the result from
        /// MyUserData.
        /// </summary>
        public override void GameItemEquipRecommend(OnSuccessGameItemEquipRecommend onSuccess, OnFailure onFailure)
        {
            var req = new LockerGameItemEquipRecommendRequest();
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    LockerGameItemEquipRecommendResponse res = metadata.backendResult.responseObject.GetContent<LockerGameItemEquipRecommendResponse>();
                    MyUserData.Instance.UpdateGameItemEquip(res.userGameItems, res.players);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region GameItemEquipmentSetEquip APIコール
        public override void GameItemEquipmentSetEquip(int setNumber, OnSuccessGameItemEquipmentSetEquip onSuccess, OnFailure onFailure)
        {
            var req = new LockerGameItemEquipmentSetEquipRequest();
            // setNumber is sent as given, with no range check here.
            req.parameters.Add("set_number", setNumber);
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    LockerGameItemEquipmentSetEquipResponse res = metadata.backendResult.responseObject.GetContent<LockerGameItemEquipmentSetEquipResponse>();
                    // The equipped-set marker in the local set list moves only after success, and
                    // the returned items and players are merged after it. A failed switch leaves
                    // the old set marked.
                    MyUserData.Instance.userGameItemEquipmentSetList.UpdateEquippedSet(setNumber);
                    MyUserData.Instance.UpdateGameItemEquip(res.userGameItems, res.players);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region GameItemEquipmentSetChangeName APIコール
        public override void GameItemEquipmentSetChangeName(int setNumber, string name, OnSuccessGameItemEquipmentSetChangeName onSuccess, OnFailure onFailure)
        {
            var req = new LockerGameItemEquipmentSetChangeNameRequest();
            // Only set_number and name go to the server, and the reply body is not read.
            req.parameters.Add("set_number", setNumber);
            req.parameters.Add("name", name);
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // The sent name, not a value from the server, is written into the local set
                    // object found by setNumber. That set must already be in
                    // userGameItemEquipmentSetList for the rename to land.
                    var set = MyUserData.Instance.userGameItemEquipmentSetList.GetEquipmentSet(setNumber);
                    set.name = name;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region AvatarItemEquip APIコール
        /// <summary>
        /// Turns a slot-to-item map into the five nullable ids of the overload below. The map must
        /// hold a key for each of Face, Cap, Belt, Uniform and Emblem, because each is read with
        /// the indexer. A key mapped to null becomes a null id, and any other keys are ignored.
        /// </summary>
        public void AvatarItemEquip(Dictionary<ItemBase.ItemType, UserItemLargeData> dict, OnSuccessAvatarItemEquip onSuccess, OnFailure onFailure)
        {
            int? faceId = null;
            int? capId = null;
            int? beltId = null;
            int? uniformId = null;
            int? emblemId = null;
            if (dict[ItemBase.ItemType.Face] != null)
            {
                faceId = dict[ItemBase.ItemType.Face].itemId;
            }
            if (dict[ItemBase.ItemType.Cap] != null)
            {
                capId = dict[ItemBase.ItemType.Cap].itemId;
            }
            if (dict[ItemBase.ItemType.Belt] != null)
            {
                beltId = dict[ItemBase.ItemType.Belt].itemId;
            }
            if (dict[ItemBase.ItemType.Uniform] != null)
            {
                uniformId = dict[ItemBase.ItemType.Uniform].itemId;
            }
            if (dict[ItemBase.ItemType.Emblem] != null)
            {
                emblemId = dict[ItemBase.ItemType.Emblem].itemId;
            }
            // The ids are passed in the overload's parameter order: face, cap, belt, uniform,
            // emblem.
            AvatarItemEquip(faceId, capId, beltId, uniformId, emblemId, onSuccess, onFailure);
        }
        /// <summary>
        /// A slot is sent only when its id is non-null and differs from the type's empty id
        /// returned by ItemTypeExtension.GetEmptyIdAvatarItem. Null and the empty id are both left
        /// out of the request.
        /// </summary>
        public override void AvatarItemEquip(int? faceId, int? capId, int? beltId, int? uniformId, int? emblemId, OnSuccessAvatarItemEquip onSuccess, OnFailure onFailure)
        {
            var req = new LockerAvatarItemEquipRequest();
            if (faceId.HasValue && faceId.Value != ItemTypeExtension.GetEmptyIdAvatarItem(ItemBase.ItemType.Face))
            {
                req.parameters.Add("face_id", faceId.Value);
            }
            if (uniformId.HasValue && uniformId.Value != ItemTypeExtension.GetEmptyIdAvatarItem(ItemBase.ItemType.Uniform))
            {
                req.parameters.Add("uniform_id", uniformId.Value);
            }
            if (emblemId.HasValue && emblemId.Value != ItemTypeExtension.GetEmptyIdAvatarItem(ItemBase.ItemType.Emblem))
            {
                req.parameters.Add("emblem_id", emblemId.Value);
            }
            if (capId.HasValue && capId.Value != ItemTypeExtension.GetEmptyIdAvatarItem(ItemBase.ItemType.Cap))
            {
                req.parameters.Add("cap_id", capId.Value);
            }
            if (beltId.HasValue && beltId.Value != ItemTypeExtension.GetEmptyIdAvatarItem(ItemBase.ItemType.Belt))
            {
                req.parameters.Add("belt_id", beltId.Value);
            }
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    LockerAvatarItemEquipResponse res = metadata.backendResult.responseObject.GetContent<LockerAvatarItemEquipResponse>();
                    // Unlike the game-item methods, onSuccess receives the returned userItems,
                    // after they have been merged into MyUserData.
                    MyUserData.Instance.UpdateAvatarItemEquip(res.userItems, res.players);
                    onSuccess(res.userItems);
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region AvatarItemEquipmentSetEquip APIコール
        public override void AvatarItemEquipmentSetEquip(int setNumber, OnSuccessAvatarItemEquipmentSetEquip onSuccess, OnFailure onFailure)
        {
            var req = new LockerAvatarItemEquipmentSetEquipRequest();
            // Avatar counterpart of GameItemEquipmentSetEquip: the local equipped-set marker and
            // avatar items are updated only after success, marker first.
            req.parameters.Add("set_number", setNumber);
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    LockerAvatarItemEquipmentSetEquipResponse res = metadata.backendResult.responseObject.GetContent<LockerAvatarItemEquipmentSetEquipResponse>();
                    MyUserData.Instance.userAvatarItemEquipmentSetList.UpdateEquippedSet(setNumber);
                    MyUserData.Instance.UpdateAvatarItemEquip(res.userItems, res.players);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region AvatarItemEquipmentSetChangeName APIコール
        public override void AvatarItemEquipmentSetChangeName(int setNumber, string name, OnSuccessAvatarItemEquipmentSetChangeName onSuccess, OnFailure onFailure)
        {
            var req = new LockerAvatarItemEquipmentSetChangeNameRequest();
            // Avatar counterpart of GameItemEquipmentSetChangeName. After success the sent name is
            // written to the matching set in userAvatarItemEquipmentSetList, and the reply is not
            // read.
            req.parameters.Add("set_number", setNumber);
            req.parameters.Add("name", name);
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var set = MyUserData.Instance.userAvatarItemEquipmentSetList.GetEquipmentSet(setNumber);
                    set.name = name;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region RecoveryItemConsume APIコール
        public override void RecoveryItemConsume(int itemId, int? amount, OnSuccessRecoveryItemConsume onSuccess, OnFailure onFailure)
        {
            var req = new LockerRecoveryItemConsumeRequest();
            req.parameters.Add("item_id", itemId);
            // amount falls back to 1 when it is null, zero or negative: null gives 1, -3 gives 1,
            // 5 gives 5. itemId is sent as given.
            req.parameters.Add("amount", (amount.HasValue && amount > 0) ? amount.Value : 1);
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    LockerRecoveryItemConsumeResponse res = metadata.backendResult.responseObject.GetContent<LockerRecoveryItemConsumeResponse>();
                    // user and player are merged only when the reply contains them, while userItem
                    // always goes to AddOrUpdateUserItem. onSuccess receives all three exactly as
                    // returned, so it can be handed a null user or player.
                    if (res.user != null)
                    {
                        MyUserData.Instance.UpdateUserData(res.user);
                    }
                    if (res.player != null)
                    {
                        MyUserData.Instance.UpdatePlayer(res.player);
                    }
                    MyUserData.Instance.AddOrUpdateUserItem(res.userItem);
                    onSuccess(res.user, res.player, res.userItem);
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region LockGameItem APIコール
        public override void LockGameItem(long userGameItemId, bool status, OnSuccessLockGameItem onSuccess, OnFailure onFailure)
        {
            var req = new LockerLockGameItemRequest();
            req.parameters.Add("user_game_item_id", userGameItemId);
            // The bool is sent as 1 or 0. On success the item id and status are taken from the
            // reply, not from the arguments, and stored through AddOrUpdateLockUserGameItem.
            req.parameters.Add("status", (status ? 1 : 0));
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    LockerLockGameItemResponse res = metadata.backendResult.responseObject.GetContent<LockerLockGameItemResponse>();
                    MyUserData.Instance.AddOrUpdateLockUserGameItem(res.userGameItemId, res.status);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region LockExtension APIコール
        public override void LockExtension(long userExtensionId, bool status, OnSuccessLockExtension onSuccess, OnFailure onFailure)
        {
            var req = new LockerLockExtensionRequest();
            req.parameters.Add("user_extension_id", userExtensionId);
            // Same pattern as LockGameItem for extensions: status goes out as 1 or 0, and the
            // reply's id and status are stored locally.
            req.parameters.Add("status", (status ? 1 : 0));
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    LockerLockExtensionResponse res = metadata.backendResult.responseObject.GetContent<LockerLockExtensionResponse>();
                    MyUserData.Instance.AddOrUpdateLockUserExtension(res.userExtensionId, res.status);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion

        #region LockSkillBook APIコール
        public override void LockSkillBook(long userSkillBookId, bool status, OnSuccessLockSkillBook onSuccess, OnFailure onFailure)
        {
            var req = new LockerLockSkillBookRequest();
            req.parameters.Add("user_skill_book_id", userSkillBookId);
            // Skill-book version of the lock call. Local lock state comes from the reply's
            // userSkillBookId and status rather than the arguments.
            req.parameters.Add("status", (status ? 1 : 0));
            ApplicationLogic.Instance.Execute(req, new OnLoadComplete((Metadata metadata) =>
            {
                if (metadata.isSuccess)
                {
                    LockerLockSkillBookResponse res = metadata.backendResult.responseObject.GetContent<LockerLockSkillBookResponse>();
                    MyUserData.Instance.AddOrUpdateLockUserSkillBook(res.userSkillBookId, res.status);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }));
        }
        #endregion
    }
}
