/*
 * Applies one card change pushed by the server. Key "0" gives the change type and key "1" the card
 * UID. A removal uses only that UID. For every other type, the card fields under "2" are parsed
 * into locals first. A new card is built, filled and then added. Any other type writes the fields
 * onto the card returned by GetPC for the UID from key "1". Listeners get
 * ON_UPDATE_CARD_INFO_REPLY with an empty list in every case.
 */
using System.Collections;
using LitJson;
using EldaTor;

public class UpdateCardDataReply : NetReplyBase
{
    public UpdateCardDataReply()
    {

    }

    public override void OnNetReply(JsonData jd)
    {
        DefConst.UpdateCardType _type = (DefConst.UpdateCardType)(int)jd["0"];
        // The UID is read as an int and cast to uint, so a negative value wraps around. For
        // example, -1 becomes 4294967295.
        uint _pc_uid = (uint)(int)jd["1"];

        // These defaults stay in place for a removal, which never reads key "2".
        uint _uid = 0;
        uint _cardId = 0;
        int _originalRarity = 0;
        int _nowRarity = 0;
        int _level = 0;
        int _exp = 0;
        int _hp = 0;
        int _attack = 0;
        bool _isLock = false;
        bool _isInUse = false;
        int _extraHp = 0;
        int _extraAt = 0;
        int _skill2Id = 0;
        int _skill2Level = 0;
        int _weaponId = 0;
        int _armorId = 0;
        int _accessoryId = 0;

        if (_type != DefConst.UpdateCardType.REMOVE)
        {
            JsonData jd2 = jd["2"];

            // Each card field is expected as a JSON string and parsed with Convert. For example,
            // "15" for level gives 15.
            _uid = System.Convert.ToUInt32((string)jd2["uid"]);
            _cardId = System.Convert.ToUInt32((string)jd2["cardId"]);
            _originalRarity = System.Convert.ToInt32((string)jd2["originalRarity"]);
            _nowRarity = System.Convert.ToInt32((string)jd2["nowRarity"]);
            _level = System.Convert.ToInt32((string)jd2["level"]);
            _exp = System.Convert.ToInt32((string)jd2["exp"]);
            _hp = System.Convert.ToInt32((string)jd2["hp"]);
            _attack = System.Convert.ToInt32((string)jd2["attack"]);
            // Flags come as numeric strings: "0" gives false and any other number gives true.
            _isLock = System.Convert.ToInt32((string)jd2["isLock"]) == 0 ? false : true;
            _isInUse = System.Convert.ToInt32((string)jd2["isInUse"]) == 0 ? false : true;
            _extraHp = System.Convert.ToInt32((string)jd2["extraHp"]);
            _extraAt = System.Convert.ToInt32((string)jd2["extraAt"]);
            _skill2Id = System.Convert.ToInt32((string)jd2["skill2Id"]);
            _skill2Level = System.Convert.ToInt32((string)jd2["skill2Level"]);
            _weaponId = System.Convert.ToInt32((string)jd2["weaponId"]);
            _armorId = System.Convert.ToInt32((string)jd2["armorId"]);
            _accessoryId = System.Convert.ToInt32((string)jd2["accessoryId"]);
        }

        if (_type == DefConst.UpdateCardType.REMOVE)
        {
            PlayerData.instance.pcMgr.RemovePC(_pc_uid);
        }
        else
        {
            PC _pc;
            if (_type == DefConst.UpdateCardType.ADD_NEW)
            {
                _pc = new PC();
            }
            else
            {
                _pc = PlayerData.instance.pcMgr.GetPC(_pc_uid);
            }

            // UID is set from the payload's own uid field, not from key "1". For an update, the
            // card fetched by key "1" is therefore overwritten with whatever uid the payload
            // carries.
            _pc.UID = _uid;
            _pc.CardID = _cardId;
            _pc.originalRare = _originalRarity;
            _pc.nowRare = _nowRarity;
            _pc.level = _level;
            _pc.exp = _exp;
            _pc.hp = _hp;
            _pc.attack = _attack;
            _pc.isLock = _isLock;
            _pc.isInUse = _isInUse;
            _pc.extraHp = _extraHp;
            _pc.extraAttack = _extraAt;
            _pc.skill02 = _skill2Id;
            _pc.skillLevel02 = _skill2Level;
            _pc.weapon = _weaponId;
            _pc.armor = _armorId;
            _pc.accessory = _accessoryId;

            // A new card is added only after all of its fields are set.
            if (_type == DefConst.UpdateCardType.ADD_NEW)
            {
                PlayerData.instance.pcMgr.AddPC(_pc);
            }
        }

        SubjectNotify(eSubjectKind.ON_UPDATE_CARD_INFO_REPLY, new ArrayList());
    }
}
