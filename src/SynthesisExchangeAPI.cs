/*
 * Exchanges items by a recipe id given as a string. Request sets four GameSystem request_ flags,
 * initializes, and sends the session id with recipe_id. The empty LogResponse override skips base
 * logging.
 */
using UnityEngine;
using WebClient.API.user;


public class SynthesisExchangeAPI : MenuAPIBase<WebClient.API.user.exchangeFromRecipeResponse, WebClient.API.user.exchangeFromRecipeAPI>
{
    public SynthesisExchangeAPI() { }

    public void Request(string recipe_id)
    {
        GameSystem.instance.request_check_intimacy = true;
        GameSystem.instance.request_get_all_inventory = true;
        GameSystem.instance.request_get_package_list = true;
        GameSystem.instance.request_get_user_data = true;

        Initialize();
        API_.Request(session_id, recipe_id);
    }

    protected override void LogResponse(WebClient.API.user.exchangeFromRecipeResponse response)
    {
    }
}
