/*
 * Loads the friend list during login. Each entry under "list", keyed "0", "1" and so on, gives
 * profile numbers and a helper card, which is rebuilt as a PC together with its equipment and
 * added to friendDataManager. After the loop, LoadFriendBattlePCList is called and the login
 * sequence is told this reply is complete. A nonzero status shows an error box and returns before
 * either call. The full JSON is logged on every reply.
 */
using System;
using UnityEngine;
using System.Collections;
using LitJson;
using EldaTor;

public class UpdateFriendInfoReply : NetReplyBase
{
    public UpdateFriendInfoReply()
    {

    }

    public override void OnNetReply(LitJson.JsonData obj)
    {
        Debug.Log(string.Format("UpdateFriendInfoReply::OnNetReply {0}", obj.ToJson()));
        
        int status = (int)obj["status"];

        if (status != 0)
        {
            string _str = string.Empty;
            switch (status)
            {
                default:
                    _str = DefConst.DefString.ErrorCode + status;
                    break;
            }

            MainBaseBehaviour.procMgr.ShowMsgBox(null, _str,
                new string[] { DefConst.DefString.Confirm },
                null, null);
            return;
        }

        JsonData jd = obj["list"];
        uint _limit = (uint)(int)obj["limit"];

        // Entries are fetched by index string, so the keys must run from "0" to Count-1.
        for (uint i = 0; i < jd.Count; i++)
        {
            JsonData pObj = jd[i.ToString()];

            string _pid = (string)pObj["playerId"];
            string _name = (string)pObj["nickname"];
            // Numeric fields arrive as ints and are cast to uint, so a negative value wraps to a
            // large unsigned number.
            uint _level = (uint)(int)pObj["level"];
            uint _intimacy = (uint)(int)pObj["closeness"];
            uint _joinTime = (uint)(int)pObj["joinTime"];
            uint _lastLoginTime = (uint)(int)pObj["lastConnectTime"];

            JsonData _helpPc = pObj["helpCard"];
            PC _helpCard = new PC();
            _helpCard.UID = (uint)(int)_helpPc["uid"];
            _helpCard.CardID = (uint)(int)_helpPc["cardId"];
            _helpCard.originalRare = (int)_helpPc["originalRarity"];
            _helpCard.nowRare = (int)_helpPc["nowRarity"];   
            _helpCard.level = (int)_helpPc["level"];
            _helpCard.exp = (int)_helpPc["exp"];
            _helpCard.hp = (int)_helpPc["hp"];
            _helpCard.attack = (int)_helpPc["attack"];
            // Any nonzero flag counts as true.
            _helpCard.isLock = ((int)_helpPc["isLock"]) == 0 ? false : true;
            _helpCard.isInUse = ((int)_helpPc["isInUse"]) == 0 ? false : true;
            _helpCard.extraHp = (int)_helpPc["extraHp"];
            _helpCard.extraAttack = (int)_helpPc["extraAt"];
            _helpCard.skill02 = (int)_helpPc["skill2Id"];
            _helpCard.skillLevel02 = (int)_helpPc["skill2Level"];
            _helpCard.weapon = (int)_helpPc["weaponId"];
            _helpCard.armor = (int)_helpPc["armorId"];
            _helpCard.accessory = (int)_helpPc["accessoryId"];

            JsonData _equipsData = pObj["equipment"];
            // The same equipment object is read two ways: as IDictionary to list its keys, and as
            // JsonData to read each entry.
            IDictionary keyObj = (IDictionary)pObj["equipment"];

            foreach (string key in keyObj.Keys)
            {
                Equipment _pcEquip = new Equipment();
                JsonData equipsData = _equipsData[key.ToString()];
                // Each key is the equipment UID as a numeric string, so "57" gives UID 57.
                _pcEquip.UID = (uint)System.Convert.ToInt32(key);
                _pcEquip.EquipmentID = (uint)(int)equipsData["equipmentId"];
                _pcEquip.WearingCardUid = (uint)(int)equipsData["wearingCardUid"];

                // The slot comes from the Equipment object's position, read after EquipmentID and
                // WearingCardUid are set. Positions 1, 2 and 3 fill weapon, armor and accessory.
                // Any other value leaves the equipment unattached, and when two entries share a
                // position the later key replaces the earlier one.
                int pos = _pcEquip.position;
                switch (pos)
                {
                    case 1:
                        _helpCard.weaponEquipment = _pcEquip;
                        break;
                    case 2:
                        _helpCard.armorEquipment = _pcEquip;
                        break;
                    case 3:
                        _helpCard.accessoryEquipment = _pcEquip;
                        break;
                }
            }
            PlayerData.instance.friendDataManager.AddFriendData(new FriendData(_pid, _name, _level, _intimacy, _joinTime, _lastLoginTime, _helpCard));
        }

        // This runs after every friend has been added.
        PlayerData.instance.battleFriendDataManager.LoadFriendBattlePCList();

        MainBaseBehaviour.procMgr.OnLoginReplyComplete("UpdateFriendInfoReply complete");
    }
}
