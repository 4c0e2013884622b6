/*
 * Loads a battle script from the server into the fight manager and starts it. The cards, action
 * steps, per-wave rewards and the winner and wave details are read the same way as in the
 * reconnect reply. This wave's totals are saved to PlayerPrefs. EnterFight then either fades into
 * a new battle or, if the fight window is already open, builds the fight objects and runs the
 * fight coroutine in place. On error, the message box callback chooses between leaving the battle
 * and logging in again, based on the stored status.
 */
using LitJson;
using EldaTor;
using UnityEngine;
using System;

public class BattleScriptReply : NetReplyBase
{
    /// <summary>
    /// Reply status, kept in a field so that cb_afterError can choose its action after the message
    /// box closes.
    /// </summary>
    int result;

    public BattleScriptReply()
    {

    }

    public override void OnNetReply( JsonData obj )
    {
        if ( obj == null )
        {
            Debug.LogError( "JsonData obj is null." );
        }


        MainBaseBehaviour.procMgr.HideLoadingCircle();

        result = (int)obj["status"];
        if ( result != 0 /*Success*/)
        {
            string Error = DefConst.DefString.ErrorCode + result; 

            MainBaseBehaviour.procMgr.ShowMsgBox( null, Error, new string[]{ DefConst.DefString.Confirm }, cb_afterError );
            return;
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
        int[] skillLevels = new int[6];
        for(int k = 0; k < 6; k++)
        {
            skillLevels[k] = 0;
        }
        int attachId = 0;
        int cardTrainingCount = 0;
        int rebirthCount = 1;
        int pos = 0;
        gDefines.FightAlign align = gDefines.FightAlign.Challenger;

        // Fight data is reset only when no fight window is showing. With the window already open,
        // the new cards and steps are added to the data that is already loaded.
        if(!MainBaseBehaviour.procMgr.fightWnd.visible)
        {
            Main.Instance.fightMgr.InitFightData();
        }

        // Card keys can be sparse. Indexes 0 to 5 fill the challenger side and index 6 onward the
        // defender side, with pos restarting at 0 on the switch; found ends the loop after Count
        // existing keys.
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

            // All six skill levels are cast from sub-object "5" once it exists; each one must be
            // present as an integer.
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
            pos++;
        }
 
        JsonData BattleScriptData;
        JsonData dataStep;

        int IDData = 0;
        int posData = 0;
        int card_after_hp_att = 0;
        int card_after_crd_att = 0;
        int card_before_hp_att = 0;

        int adventureType = 0;

       // Each step is stored with its group number a + 1, so the first group is 1.
       for(int a=0; a < scriptData.Count; a++)
        {
            BattleScriptData = scriptData[a.ToString()];

            for(int i = 0; i < BattleScriptData.Count; i++)
            {
                dataStep = BattleScriptData[i.ToString()];

                IDData = 0;
                posData = 0;
                card_after_hp_att = 0;
                card_after_crd_att = 0;
                card_before_hp_att = 0;

                if(dataStep.Contains("0"))
                {
                    IDData = (int)dataStep["0"];
                }

                if(dataStep.Contains("1"))
                {
                    posData = (int)dataStep["1"];
                }

                if(dataStep.Contains("2"))
                {
                    card_after_hp_att = (int)dataStep["2"];
                }

                if(dataStep.Contains("3"))
                {
                    card_after_crd_att = (int)dataStep["3"];
                }

                if(dataStep.Contains("4"))
                {
                    card_before_hp_att = (int)dataStep["4"];
                }

                adventureType = 0;
                // Steps at positions above 6 get type 1, and the rest get 0.
                if(posData > 6)
                {
                    adventureType = 1;
                }

                Main.Instance.fightMgr.AddFightData(IDData, adventureType, posData, card_after_hp_att, card_after_crd_att, card_before_hp_att, a + 1, 0);
            }
        }

        // The action count comes from the first step group only.
        BattleScriptData = scriptData[0];
        Main.Instance.fightMgr.SetActionCount(BattleScriptData.Count);

        JsonData waveData;

        uint wave_Data;
        int golds_Data;
        int tings_Data;

        int golds_Object = 0;
        int tings_Object = 0;

        // The key index of each existing reward entry is its wave number, and the totals add up
        // gold and cards over all waves in the reply.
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

            Main.Instance.fightMgr.AddFightWaveRewardsData(wave_Data, golds_Data, tings_Data);
        }

        //Extra
        int extra_Winner_Data = (int)extraData["winner"];
        int extra_WaveID_Data = (int)extraData["waveId"];
        int extra_TotalWave_Data= (int)extraData["totalWave"];

        Main.Instance.fightMgr.SetWinnerID(extra_Winner_Data);
        Main.Instance.fightMgr.SetWaveID(extra_WaveID_Data);
        Main.Instance.fightMgr.SetTotalWave(extra_TotalWave_Data);

        // Saved as "waveId,gold,card" under "waveRewards" plus the wave id, in the format the
        // reconnect reply reads back when it adds up earlier waves.
        string s = extra_WaveID_Data.ToString() + "," + golds_Object.ToString() + "," + tings_Object.ToString();
        PlayerPrefs.SetString("waveRewards" + extra_WaveID_Data.ToString(), s);

        EnterFight();
    }

    /// <summary>
    /// The fight window's visibility chooses the path. When it is hidden, the fade into battle
    /// runs. When it is shown, the fight objects are rebuilt and FightProcess runs as a coroutine
    /// on Main.Instance.
    /// </summary>
    void EnterFight()
    {
        if(!MainBaseBehaviour.procMgr.fightWnd.visible)
        {
            MainBaseBehaviour.procMgr.BlackFadeInToBattle();
        }
        else
        {
            Main.Instance.fightMgr.CreateFightObject();
            Main.Instance.StartCoroutine(Main.Instance.fightMgr.FightProcess());
        }
    }

    void cb_afterError( DefConst.MsgBoxBtnID id = DefConst.MsgBoxBtnID.BTN1 )
    {
        // Statuses 303002 and 303003 ask the server to leave the battle; every other error
        // restarts login through ReLoginProcess(true, null).
        switch ( result )
        {
            default:
                MainBaseBehaviour.procMgr.ReLoginProcess(true, null);
                break;
            case 303002:
            case 303003:
                NetRequest.instance.requestLeaveBattle();
                break;
        }
    }
}
