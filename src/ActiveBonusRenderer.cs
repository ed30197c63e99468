/*
 * Shows the current bonus pickup as a sprite, using the pickup's enum value as an index into
 * Constants.Sprites.Bonus, and starts on None.
 */
using UnityEngine;

public class ActiveBonusRenderer : Singleton<ActiveBonusRenderer>
{
    private UISprite sRenderer;

    private void Awake()
    {
        sRenderer = GetComponent<UISprite>();
        NewBonusText(BonusPickupController.Pickups.None);
    }

    public void NewBonusText(BonusPickupController.Pickups p)
    {
        sRenderer.spriteName = Constants.Sprites.Bonus[(int)p];
    }
}
