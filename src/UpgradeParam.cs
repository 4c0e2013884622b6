/*
 * Holds tunable delays, durations and a speed for the card upgrade effect as inspector fields,
 * with no behavior of its own.
 */
using UnityEngine;

public class UpgradeParam : MonoBehaviour
{
	//消失时间
    public float materialDisappear = 0.03f;
	//主卡片特效播放时间，为了使升级基础卡有移动的空间
    public float playMaterialIconMoveDelay = 0.3f;
	//基础卡缩放与移动的时间
    public float materialIconMoveAndScaleDuration = 0.4f;
	//基础卡alpha值改变的速度
    public float materialIconAlphaDuration = 0.3f;
	//主卡片闪烁的等待时间
    public float playMainCardEffectDelay = 0.5f;
	//exp特效播放等待时间
    public float playExpEffectDelay = 0.5f;
    public int expEffectAddSpeed = 10;
}
