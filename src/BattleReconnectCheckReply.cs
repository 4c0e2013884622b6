/*
 * Rebuilds an interrupted battle during login from the server's reconnect reply. It resets the
 * fight manager and stores the subzone, zone and helper in GlobalData. It loads the cards, the
 * action script and the per-wave rewards into the fight manager, and saves this wave's reward
 * totals in PlayerPrefs. It then adds up the rewards already earned from earlier saved waves and
 * from defender cards that are already dead. Status 106001 and success both end by calling
 * OnLoginReplyComplete, but only success sets reconnectBattleFlag; any other error stops login at
 * an error box.
 */
using System;
using LitJson;
using EldaTor;
using UnityEngine;

public class BattleReconnectCheckReply : NetReplyBase
{
    int result;
    public BattleReconnectCheckReply()
    {
    }

    public override void OnNetReply(JsonData obj)
    {
        result = (int)obj["status"];

        if (result != 0)
        {
            // 106001 carries on with login without restoring a battle, so the login sequence does
            // not stall on this reply.
            if(result == 106001)
            {
                MainBaseBehaviour.procMgr.OnLoginReplyComplete("BattleReconnectCheckReply complete");
                return;
            }

            string[] btnList = { DefConst.DefString.Confirm };
            MainBaseBehaviour.procMgr.ShowMsgBox( null, DefConst.DefString.Error + result, btnList );

            return;
        }

        // The fight data is reset before any AddCardData or AddFightData call; without it, entries
        // would pile onto whatever the fight manager held before.
        Main.Instance.fightMgr.InitFightData();

        //---------------Battle-----------------
        int subZoneId = ( int )obj["subZoneId"];
        int subZoneType = ( int )obj["subZoneType"];
        int battleType = ( int )obj["battleType"];
        int battleEventId = ( int )obj["battleEventId"];
        string helpPlayerID = ( string )obj["helpPlayerId"];

        // An empty helper id is stored as "0" in battleHelperUID.
        if(helpPlayerID == string.Empty)
        {
            helpPlayerID = "0";
        }

        GlobalData.instance.enterSubzoneID = subZoneId;
        GlobalData.instance.enterSubzoneType = subZoneType;
        GlobalData.instance.battleHelperUID = helpPlayerID;

        // Normal subzones look up their zone id in the design table, while activity subzones take
        // it from the reply's eventId. For any other type, enterZoneID keeps its previous value.
        if ( subZoneType == ( int )DefConst.eSubZoneType.NORMAL )
        {
            SubZoneRow subZone = DesignTableMgr.Instance.GetSubzoneData( ( uint )subZoneId );
            if ( subZone != null )
            {
                GlobalData.instance.enterZoneID = subZone.zoneID;
            }
            else
            {
                Debug.LogError( "BattleReconnect Get ZoneID Error" );
            }

        }
        else if ( subZoneType == ( int )DefConst.eSubZoneType.ACTIVITY )
        {
            int activityZoneId = ( int )obj["eventId"];
            GlobalData.instance.enterZoneID = activityZoneId;
        }
        
        if(battleType == (int)DefConst.eBattleType.BATTLE_TYPE_EVENT)
        {
            Main.Instance.fightMgr.settlementDisplay.IsGetFightEvent = true;

            // Only event battles pass the event id string and the ReconnectBattleEventId label to
            // PlayerPrefsManager, and also set the settlement display's event flag.
            PlayerPrefsManager.SetPlayerPrefsData( battleEventId.ToString(), "ReconnectBattleEventId" );
        }

        //Script
        FightScript data = new FightScript();
        JsonData bodyData = obj["scripts"];

        // waveRewards
        JsonData waveRewardsData = obj["waveRewards"];

        //Cards
        JsonData cardData = bodyData["cards"];
        JsonData scriptData = bodyData["scripts"];
        JsonData extraData = bodyData["extra"];

        JsonData card;

        uint cardId = 0;
        int originalRarity = 0;
        int nowRarity = 0;
        int level = 0;
        int exp = 0;
        // Six skill slots are read from sub-object "5" under keys "0" to "5", and all six are cast
        // without a Contains check.
        int[] skillLevels = new int[6];
        for(int k = 0; k < 6; k++)
        {
            skillLevels[k] = 0;
        }
        int attachId = 0;
        int cardTrainingCount = 0;
        // Missing card fields default to 0, except rebirthCount, which defaults to 1; the defaults
        // are restored for every card before its fields are read.
        int rebirthCount = 1;
        int pos = 0;
        gDefines.FightAlign align = gDefines.FightAlign.Challenger;
        // cardData can have gaps in its keys, so iter walks the indexes while found counts only
        // the keys that exist, and the loop ends when every entry has been read. Example: keys
        // "0", "1" and "6" give Count 3. Indexes 2 to 5 are skipped, and at index 6 the side
        // changes, so that card goes in as defender at position 0.
        for (int iter = 0, found = 0; found < cardData.Count; iter++)
        {
            cardId = 0;
            originalRarity = 0;
            nowRarity = 0;
            level = 0;
            exp = 0;
            for (int k = 0; k < 6; k++)
            {
                skillLevels[k] = 0;
            }
            attachId = 0;
            cardTrainingCount = 0;
            rebirthCount = 1;

            // Indexes 0 to 5 are the challenger side. Reaching index 6 switches to the defender
            // side and restarts pos at 0, and this happens even when key "6" itself is absent.
            if(iter == 6)
            {
                pos = 0;
                align = gDefines.FightAlign.Defender;
            }

            if(!cardData.Contains(iter.ToString()))
            {
                continue;
            }
            found++;

            card = cardData[iter.ToString()];

            if (card.Contains("0"))
            {
                cardId = ( uint )( int )card["0"];
            }

            if (card.Contains("1"))
            {
                originalRarity = ( int )card["1"];
            }

            if (card.Contains("2"))
            {
                nowRarity = ( int )card["2"];
            }

            if (card.Contains("3"))
            {
                level = ( int )card["3"];
            }

            if(card.Contains("4"))
            {
                exp = (int)card["4"];
            }

            if (card.Contains("5"))
            {
                for (int i = 0; i < 6; i++)
                {
                    skillLevels[i] = ( int )card["5"][i.ToString()];
                }
            }

            if (card.Contains("6"))
            {
                attachId = ( int )card["6"];
            }

            if (card.Contains("7"))
            {
                cardTrainingCount = ( int )card["7"];
            }

            if (card.Contains("8"))
            {
                rebirthCount = ( int )card["8"];
            }

            Main.Instance.fightMgr.AddCardData( pos, align, cardId, originalRarity, nowRarity, level, exp, skillLevels, attachId, cardTrainingCount, rebirthCount );
            // pos increases only for cards that were found, so positions on each side are dense
            // even when keys are missing.
            pos++;
        }

        JsonData BattleScriptData;
        JsonData dataStep;

        int IDData = 0;
        int posData = 0;
        int card_after_hp_att = 0;
        int card_after_crd_att = 0;
        int card_before_hp_att = 0;

        int ITB = 0;

        // scriptData holds step groups keyed "0", "1" and so on, each with steps keyed from "0".
        // Every step goes to AddFightData with a + 1, the 1-based index of its group.
        for ( int a = 0 ; a < scriptData.Count ; a++ )
        {
            BattleScriptData = scriptData[a.ToString()];

            for ( int i = 0 ; i < BattleScriptData.Count ; i ++ )
            {
                dataStep = BattleScriptData[i.ToString()];

                IDData = 0;
                posData = 0;
                card_after_hp_att = 0;
                card_after_crd_att = 0;
                card_before_hp_att = 0;

                if(dataStep.Contains( "0" ))
                {
                    IDData = (int)dataStep["0"];
                }

                if(dataStep.Contains( "1" ))
                {
                    posData = (int)dataStep["1"];
                }

                if(dataStep.Contains( "2" ))
                {
                    card_after_hp_att = (int)dataStep["2"];
                }

                if(dataStep.Contains( "3" ))
                {
                    card_after_crd_att = (int)dataStep["3"];
                }

                if(dataStep.Contains( "4" ))
                {
                    card_before_hp_att = (int)dataStep["4"];
                }

                ITB = 0;
                // ITB is 1 only for positions 7 and above; position 6 and below give 0.
                if(posData > 6)
                {
                    ITB = 1;
                }

                Main.Instance.fightMgr.AddFightData( IDData, ITB, posData, card_after_hp_att, card_after_crd_att, card_before_hp_att, a + 1, 0 );
            }
        }

        // The action count is the number of steps in the first group, key 0 only.
        Main.Instance.fightMgr.SetActionCount(scriptData[0].Count);

        JsonData waveData;

        uint wave_Data;
        int golds_Data;
        int tings_Data;

        int golds_Object = 0;
        int tings_Object = 0;

        // As with the cards, reward keys can be sparse. The key index i itself becomes the wave
        // number, while golds_Object and tings_Object add up gold and cards over every wave in
        // this reply.
        for(int i = 0, found = 0; found < waveRewardsData.Count; i++)
        {
            if(!waveRewardsData.Contains(i.ToString()))
            {
                continue;
            }
            found++;

            wave_Data = 0;
            golds_Data = 0;
            tings_Data = 0;

            waveData = waveRewardsData[i.ToString()];

            wave_Data = ( uint )i;

            if(waveData.Contains("gold"))
            {
                golds_Data = (int)waveData["gold"];
                golds_Object += golds_Data;
            }

            if(waveData.Contains("card"))
            {
                tings_Data = (int)waveData["card"];
                tings_Object += tings_Data;
            }

            Main.Instance.fightMgr.AddFightWaveRewardsData( wave_Data, golds_Data, tings_Data);
        }

        //Extra
        int extra_Winner_Data = ( int )extraData["winner"];
        int extra_WaveID_Data = ( int )extraData["waveId"];
        int extra_TotalWave_Data=  ( int )extraData["totalWave"];

        Main.Instance.fightMgr.SetWinnerID( extra_Winner_Data );
        Main.Instance.fightMgr.SetWaveID( extra_WaveID_Data );
        Main.Instance.fightMgr.SetTotalWave( extra_TotalWave_Data );

        // Stored as "waveId,gold,card" under the key "waveRewards" plus the wave id, for example
        // "3,50,1" under waveRewards3, so later reconnects can read the totals back.
        string s = extra_WaveID_Data.ToString() + "," + golds_Object.ToString() + "," + tings_Object.ToString();
        PlayerPrefs.SetString( "waveRewards" + extra_WaveID_Data.ToString(), s );

        int getGold = 0;
        int getCard = 0;

        // Adds the saved totals of earlier waves 1 to waveId minus 1; waves with no saved string
        // are skipped. Example: waveId 3 with saved "1,10,0" and "2,20,1" gives getGold 30 and
        // getCard 1.
        for(int i = 1; i < extra_WaveID_Data; i++)
        {
            s = PlayerPrefs.GetString("waveRewards" + i.ToString());
            if(s == string.Empty)
            {
                continue;
            }
            string[] subJson = s.Split( ',');

            getGold += System.Convert.ToInt32(subJson[1]);
            getCard += System.Convert.ToInt32(subJson[2]);
        }

        gDefines.FightCard [] defCards = (gDefines.FightCard[])Main.Instance.fightMgr.GetDefendersData();

        System.Collections.ArrayList param = Main.Instance.fightMgr.GetFightWaveRewardsData();
        gDefines.FightWaveRewards reward = null;

        // The six defender slots are checked, and a slot whose card exists but has no HP left adds
        // the reward at the same index in the wave reward list. The loop stops early once that
        // list has no entry for the slot.
        for(int i = 0; i < 6; i++)
        {
            if(defCards[i].nCardID > 0 && defCards[i].nCurrentHp <= 0)
            {
                if(param.Count <= i)
                {
                    break;
                }

                reward = param[i] as gDefines.FightWaveRewards;

                getGold += reward.gold;
                getCard += reward.card;
            }
        }

        Main.Instance.fightMgr.SetGoldNum(getGold);
        Main.Instance.fightMgr.SetCardNum(getCard);

        // The flag is set before OnLoginReplyComplete so that the login flow, once finished, knows
        // a battle is waiting to resume.
        MainBaseBehaviour.procMgr.reconnectBattleFlag = true;
        MainBaseBehaviour.procMgr.OnLoginReplyComplete("BattleReconnectCheckReply complete");
    }
}
