/*
 * Turns the effect table rows into battle effect shows. ParseProcess walks row ids upward from 0,
 * skipping ids with no row, until it has found as many rows as the table reports, and stores each
 * parsed show under its row id. Parse gives each show one part per EffectPartKey, then copies the
 * row's three befor, three cast and three end steps into those parts through SetStep.
 */
using System.Collections.Generic;

/// <summary>
/// Builds the battle effect shows from the EffectShowTable rows, keyed by row id (SkillRow.effectId).
/// </summary>
public class EffectShowParse
{
    public Dictionary<int, gDefines.EffectPartAll> datas = new Dictionary<int, gDefines.EffectPartAll>();

    /// <summary>
    /// Reads every row of the table, whatever its ids, through DesignTableMgr; the table must be
    /// loaded.
    /// </summary>
    public void ParseProcess()
    {
        // Cleared first so that a second run rebuilds the map; Add would throw on an id that is
        // already present.
        datas.Clear();
        int count = DesignTableMgr.Instance.GetEffectShowSize();
        int found = 0;
        // Row ids may have gaps. With rows 1 and 3 and a size of 2, ids 0 and 2 are skipped and
        // the loop stops after id 3.
        for (uint id = 0; found < count; id++)
        {
            EffectShowRow row = DesignTableMgr.Instance.GetEffectShowData(id);
            if (row == null)
            {
                continue;
            }
            found++;
            datas.Add((int)id, Parse(row));
        }
    }

    private gDefines.EffectPartAll Parse(EffectShowRow row)
    {
        gDefines.EffectPartAll all = new gDefines.EffectPartAll();
        all.fBlockDelay_1 = row.blockDelay_1;
        all.fBlockDelay_2 = row.blockDelay_2;
        // Every key gets a part here, so the three part lookups below each find one.
        for (int i = 0; i < (int)gDefines.EffectPartKey.KEY_COUNT; i++)
        {
            all.parts.Add(i, new gDefines.EffectPart());
        }

        // Steps 0 to 2 of each part are written, so each part's steps must hold at least three.
        gDefines.EffectStep[] befor = all.parts[(int)gDefines.EffectPartKey.KEY_BEFOR].steps;
        SetStep(befor[0], row.befor1_id, row.befor1_delay, row.befor1_target, row.befor1_miro, row.befor1_duration, row.befor1_destroyTime);
        SetStep(befor[1], row.befor2_id, row.befor2_delay, row.befor2_target, row.befor2_miro, row.befor2_duration, row.befor2_destroyTime);
        SetStep(befor[2], row.befor3_id, row.befor3_delay, row.befor3_target, row.befor3_miro, row.befor3_duration, row.befor3_destroyTime);

        gDefines.EffectStep[] cast = all.parts[(int)gDefines.EffectPartKey.KEY_CAST].steps;
        SetStep(cast[0], row.cast1_id, row.cast1_delay, row.cast1_target, row.cast1_miro, row.cast1_duration, row.cast1_destroyTime);
        SetStep(cast[1], row.cast2_id, row.cast2_delay, row.cast2_target, row.cast2_miro, row.cast2_duration, row.cast2_destroyTime);
        SetStep(cast[2], row.cast3_id, row.cast3_delay, row.cast3_target, row.cast3_miro, row.cast3_duration, row.cast3_destroyTime);

        gDefines.EffectStep[] end = all.parts[(int)gDefines.EffectPartKey.KEY_END].steps;
        SetStep(end[0], row.end1_id, row.end1_delay, row.end1_target, row.end1_miro, row.end1_duration, row.end1_destroyTime);
        SetStep(end[1], row.end2_id, row.end2_delay, row.end2_target, row.end2_miro, row.end2_duration, row.end2_destroyTime);
        SetStep(end[2], row.end3_id, row.end3_delay, row.end3_target, row.end3_miro, row.end3_duration, row.end3_destroyTime);
        return all;
    }

    /// <summary>
    /// Copies the values unchanged, with no conversion or check.
    /// </summary>
    private void SetStep(gDefines.EffectStep step, int id, float delay, int target, int miro, float duration, float destroyTime)
    {
        step.nID = id;
        step.fDelay = delay;
        step.nTarget = target;
        step.nMiro = miro;
        step.fDuration = duration;
        step.fDestroyTime = destroyTime;
    }
}
