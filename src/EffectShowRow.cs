using System;

/// <summary>
/// One row of EffectShowTable: how a skill's effects play, keyed by SkillRow.effectId. EffectShowParse
/// turns it into a gDefines.EffectPartAll. It has three parts (befor: before the cast, cast, end:
/// after the hit) of three steps each; a step's id is an EffectTable id (0 for none), its delay,
/// duration and destroyTime are seconds, target says where it plays and miro mirrors it.
/// </summary>
[Serializable]
public class EffectShowRow
{
    public int id;
    public float blockDelay_1; // seconds from the start of the befor part to the cast part
    public float blockDelay_2; // seconds from the start of the cast part to the end part
    public int befor1_id;
    public float befor1_delay;
    public int befor1_target;
    public int befor1_miro;
    public float befor1_duration;
    public float befor1_destroyTime;
    public int befor2_id;
    public float befor2_delay;
    public int befor2_target;
    public int befor2_miro;
    public float befor2_duration;
    public float befor2_destroyTime;
    public int befor3_id;
    public float befor3_delay;
    public int befor3_target;
    public int befor3_miro;
    public float befor3_duration;
    public float befor3_destroyTime;
    public int cast1_id;
    public float cast1_delay;
    public int cast1_target;
    public int cast1_miro;
    public float cast1_duration;
    public float cast1_destroyTime;
    public int cast2_id;
    public float cast2_delay;
    public int cast2_target;
    public int cast2_miro;
    public float cast2_duration;
    public float cast2_destroyTime;
    public int cast3_id;
    public float cast3_delay;
    public int cast3_target;
    public int cast3_miro;
    public float cast3_duration;
    public float cast3_destroyTime;
    public int end1_id;
    public float end1_delay;
    public int end1_target;
    public int end1_miro;
    public float end1_duration;
    public float end1_destroyTime;
    public int end2_id;
    public float end2_delay;
    public int end2_target;
    public int end2_miro;
    public float end2_duration;
    public float end2_destroyTime;
    public int end3_id;
    public float end3_delay;
    public int end3_target;
    public int end3_miro;
    public float end3_duration;
    public float end3_destroyTime;
}
