/*
 * Holds a powerupAPI; a click binds Success as its success handler.
 */
using System.Net;
using UnityEngine;
using WebClient;
using WebClient.API;
using WebClient.Struct;
using WebClient.API.memoria;

public class memoriaPowerup : MonoBehaviour {
    private powerupAPI api_ = new powerupAPI();

    public void Success(WebClient.API.memoria.powerupResponse res) {

    }

    public void OnClick () {
        api_.success_handler = Success;

    }
}
