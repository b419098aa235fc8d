/*
 * When spawned, requests the mail list with 100 as the argument. On success, the MailListHolder
 * found in the parents gets the gift data and the receive time, and NextState advances. On
 * failure, the same request is started again.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using WebClient.API;
using gift = WebClient.API.gift;

public class MailListRequestor : MenuPrefabBase
{
    void OnSpawned()
    {
        StartCoroutine(SendMailListRequest());
    }

    IEnumerator SendMailListRequest()
    {
        MailboxAPI.MailListAPI api = new MailboxAPI.MailListAPI();
        api.Request(100);
        yield return api.WaitForEnd();
        if (!api.is_error)
            OnSucceeded(api.response, api.recieved_time);
        else
            OnFailed(api.error_info);
    }

    void OnSucceeded(gift.getListResponse res, float response_recieved_time)
    {
        MailListHolder holder = GetComponentInParent<MailListHolder>();
        // Without a holder the error is logged and NextState is not called.
        if (holder == null) {
            Debug.LogError("Mail list has recieved. but, holder was not found.");
            return;
        }
        holder.SetMailListSource(res.gift_data);
        // Stored only after SetMailListSource has run.
        holder.response_recieved_time_ = response_recieved_time;
        NextState();
    }

    void OnFailed(ErrorClass error)
    {
        StartCoroutine(SendMailListRequest());
    }
}
