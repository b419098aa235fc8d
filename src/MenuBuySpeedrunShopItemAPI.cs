/*
 * Moves straight to the Success state when enabled, without sending any request.
 */
using WebClient.API.shop;

public class MenuBuySpeedrunShopItemAPI : MenuPrefabBase
{
    private void OnEnable()
    {
        NextState("Success");
    }
}
