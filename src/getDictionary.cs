/*
 * Fades in on Start. On click, it binds Success to a getDictionaryAPI and sends a request with no
 * arguments; Success formats the response text with the tm.Extensions helpers.
 */
using UnityEngine;
using tm.Extensions;
using WebClient;
using WebClient.API;
using WebClient.API.master;
using WebClient.Struct;

public class getDictionary : MonoBehaviour {
    private WebClient.API.master.getDictionaryAPI api_ = new WebClient.API.master.getDictionaryAPI();
    public void Start () {
        GameSystem.instance.fade.fade_in(0);
    }

    public void Success(WebClient.API.master.getDictionaryResponse res) {
        var str = string.Empty;

        str += res.ToString().Blue().Large() + "\n";
    }

    public void OnClick () {
        api_.success_handler = Success;
        api_.Request();
    }
}
