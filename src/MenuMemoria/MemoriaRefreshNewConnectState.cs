/*
 * Sends the refresh request for the new status while the loading indicator shows, then moves to
 * MemoriaTopState once the request ends.
 */
using UnityEngine;
using System.Collections;

namespace MenuMemoria
{
    public class MemoriaRefreshNewConnectState : MemoriaStateBase
    {
        public override void OnEnter(MemoriaStateCtrl context)
        {
            context.StartCoroutine(EnterCoroutine(context));
        }

        private IEnumerator EnterCoroutine(MemoriaStateCtrl context)
        {
            loading.play();
            var api = new MemoriaAPI.RefreshNewStatusAPI();
            api.Request();
            yield return api.WaitForEnd();
            loading.end();
            SetState(new MemoriaTopState());
        }

    }
}
