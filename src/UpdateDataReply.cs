/*
 * Applies a single player stat change. The reply carries a type code under "0" and an int value
 * under "1". The constructor maps codes 1 to 5 to handlers that set gold, ep, ep last-update,
 * level and exp. Each handler writes its one field to PlayerData, then broadcasts
 * ON_POWER_COIN_DIAMOND_UPDATE with a snapshot of all six values, so listeners get the full
 * current state. Codes outside the table are ignored without any notice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using EldaTor;

public class UpdateDataReply : NetReplyBase
{
    /// <summary>
    /// A generic delegate lets the table store handlers as plain Delegate. Every entry uses the int
    /// form, which OnNetReply casts back to.
    /// </summary>
    private delegate void ParseDelegate<T>(T param);

    /// <summary>
    /// Maps each type code from the reply to its handler. It is built in the constructor, once per
    /// instance.
    /// </summary>
    private Dictionary<int, Delegate> _updateDataDict;

    public UpdateDataReply()
    {
        if (_updateDataDict == null)
        {
            _updateDataDict = new Dictionary<int, Delegate>()
            {
                { 1, new ParseDelegate<int>(updateDataMoney) },
                { 2, new ParseDelegate<int>(updateDataEp) },
                { 3, new ParseDelegate<int>(updateDataEpLastUpdate) },
                { 4, new ParseDelegate<int>(updateDataLv) },
                { 5, new ParseDelegate<int>(updateDataExp) },
            };
        }
    }

    public override void OnNetReply(JsonData obj)
    {
        // Both values are read before the lookup, so a reply missing "1" throws even for an
        // unknown type code.
        int _type = (int)obj["0"];
        int _param = (int)obj["1"];

        // Unknown codes fall through with no update and no notification; for example, type 6 does
        // nothing.
        if (_updateDataDict.ContainsKey(_type))
        {
            Delegate _function = _updateDataDict[_type];
            // The cast works only because every table entry is a ParseDelegate<int>. A handler of
            // another delegate type added to the table would throw here.
            ParseDelegate<int> _func = (ParseDelegate<int>)_function;
            _func(_param);
        }
    }

    /// <summary>
    /// Sets gold, then reads back all six values in this order: level, exp, ep, epLastUpdate, gold,
    /// bean. The four handlers below build the list in the same order, so listeners see one layout
    /// whichever field changed.
    /// </summary>
    void updateDataMoney(int param)
    {
        PlayerData.instance.gold = param;

        int level = PlayerData.instance.level;
        int exp = PlayerData.instance.exp;
        int ep = PlayerData.instance.ep;
        int epLastupdate = PlayerData.instance.epLastUpdate;
        int gold = PlayerData.instance.gold;
        int bean = PlayerData.instance.bean;

        // The same subject is used for every stat, including level and exp, not only ep and gold.
        eSubjectKind enumValue = eSubjectKind.ON_POWER_COIN_DIAMOND_UPDATE;

        ArrayList objectList = new ArrayList();
        objectList.Add(level);
        objectList.Add(exp);
        objectList.Add(ep);
        objectList.Add(epLastupdate);
        objectList.Add(gold);
        objectList.Add(bean);

        SubjectNotify(enumValue, objectList);
    }

    /// <summary>
    /// Same snapshot and notification as updateDataMoney, after setting ep.
    /// </summary>
    void updateDataEp(int param)
    {
        PlayerData.instance.ep = param;

        int level = PlayerData.instance.level;
        int exp = PlayerData.instance.exp;
        int ep = PlayerData.instance.ep;
        int epLastupdate = PlayerData.instance.epLastUpdate;
        int gold = PlayerData.instance.gold;
        int bean = PlayerData.instance.bean;

        eSubjectKind enumValue = eSubjectKind.ON_POWER_COIN_DIAMOND_UPDATE;

        ArrayList objectList = new ArrayList();
        objectList.Add(level);
        objectList.Add(exp);
        objectList.Add(ep);
        objectList.Add(epLastupdate);
        objectList.Add(gold);
        objectList.Add(bean);

        SubjectNotify(enumValue, objectList);
    }

    /// <summary>
    /// Same snapshot after setting epLastUpdate to the raw int from the reply.
    /// </summary>
    void updateDataEpLastUpdate(int param)
    {
        PlayerData.instance.epLastUpdate = param;

        int level = PlayerData.instance.level;
        int exp = PlayerData.instance.exp;
        int ep = PlayerData.instance.ep;
        int epLastupdate = PlayerData.instance.epLastUpdate;
        int gold = PlayerData.instance.gold;
        int bean = PlayerData.instance.bean;

        eSubjectKind enumValue = eSubjectKind.ON_POWER_COIN_DIAMOND_UPDATE;

        ArrayList objectList = new ArrayList();
        objectList.Add(level);
        objectList.Add(exp);
        objectList.Add(ep);
        objectList.Add(epLastupdate);
        objectList.Add(gold);
        objectList.Add(bean);

        SubjectNotify(enumValue, objectList);
    }

    /// <summary>
    /// Same snapshot after setting level.
    /// </summary>
    void updateDataLv(int param)
    {
        PlayerData.instance.level = param;

        int level = PlayerData.instance.level;
        int exp = PlayerData.instance.exp;
        int ep = PlayerData.instance.ep;
        int epLastupdate = PlayerData.instance.epLastUpdate;
        int gold = PlayerData.instance.gold;
        int bean = PlayerData.instance.bean;

        eSubjectKind enumValue = eSubjectKind.ON_POWER_COIN_DIAMOND_UPDATE;

        ArrayList objectList = new ArrayList();
        objectList.Add(level);
        objectList.Add(exp);
        objectList.Add(ep);
        objectList.Add(epLastupdate);
        objectList.Add(gold);
        objectList.Add(bean);

        SubjectNotify(enumValue, objectList);
    }

    /// <summary>
    /// Same snapshot after setting exp.
    /// </summary>
    void updateDataExp(int param)
    {
        PlayerData.instance.exp = param;

        int level = PlayerData.instance.level;
        int exp = PlayerData.instance.exp;
        int ep = PlayerData.instance.ep;
        int epLastupdate = PlayerData.instance.epLastUpdate;
        int gold = PlayerData.instance.gold;
        int bean = PlayerData.instance.bean;

        eSubjectKind enumValue = eSubjectKind.ON_POWER_COIN_DIAMOND_UPDATE;

        ArrayList objectList = new ArrayList();
        objectList.Add(level);
        objectList.Add(exp);
        objectList.Add(ep);
        objectList.Add(epLastupdate);
        objectList.Add(gold);
        objectList.Add(bean);

        SubjectNotify(enumValue, objectList);
    }
}
