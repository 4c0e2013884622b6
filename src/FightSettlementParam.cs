using UnityEngine;

/// <summary>
/// Timing values for the settlement screens shown after a battle, in seconds. It sits on the fight
/// center panel, where FightManager.FindAndSetupSettlementObj picks it up.
/// </summary>
public class FightSettlementParam : MonoBehaviour
{
	//金幣與經驗值數字跑完的時間
	public float numberRollDuration = 1.0f;
	//獲得卡片一張一張出現的間隔
	public float cardShowInterval = 0.2f;
	//寶箱打開後到顯示獎勵的等待時間
	public float prizeBoxOpenDelay = 0.5f;
}
