using UnityEngine;

/// <summary>
/// Motion of the battle-event text effect on the fight center panel. The settlement finds it
/// there; the effect object itself is shown and hidden by FightManager.
/// </summary>
public class BattleEventMoveRule : MonoBehaviour
{
}
