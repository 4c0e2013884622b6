using UnityEngine;

/// <summary>
/// Timing values for the card evolution effect, in seconds except startStarScale, the scale the
/// flying star starts from. It sits on the card sprite of the card info screen.
/// </summary>
public class EvoluctionParam : MonoBehaviour
{
	//主卡片特效播放前，素材卡移動的等待時間
	public float playMaterialIconMoveDelay = 0.3f;
	//素材卡縮放與移動的時間
	public float materialIconMoveAndScaleDuration = 0.4f;
	//素材卡alpha值改變的時間
	public float materialIconAlphaDuration = 0.3f;
	//主卡片進化特效的等待時間
	public float playMainCardEffectDelay = 0.5f;
	//主卡片進化完成特效的等待時間
	public float playMainCardCompleteEffectDelay = 1.0f;
	//星星表演開始前的等待時間
	public float showStarEffectDelay = 0.5f;
	//星星出現時的縮放
	public float startStarScale = 2.0f;
	//星星淡入的時間
	public float starFadeInDuration = 0.3f;
	//星星開始移動的等待時間
	public float playStarEffectDelay = 0.3f;
	//星星移動與縮放的時間
	public float starMoveAndScaleDuration = 0.4f;
	//星星淡出的等待時間
	public float playStarFadeOutDelay = 0.4f;
	//星星淡出的時間
	public float starFadeOutDuration = 0.3f;
	//素材卡與星星回到原位的等待時間
	public float materialIconAndStarResetDelay = 0.3f;
}
