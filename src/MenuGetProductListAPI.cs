/*
 * Fetches the shop product list for the speedrun system. Start marks the component as started and
 * begins a request. OnEnable repeats the request on later re-enables; the first OnEnable runs
 * before Start, while is_start is still false, so it sends nothing. Begin queues a getProductList
 * job on the API manager with success, failure and timeout handlers. Success stores the response
 * and error and registers this component on speedrun_system, while failure clears that reference.
 * Both handlers end the loading display and change state.
 */
using UnityEngine;
using WebClient;
using WebClient.API;
using WebClient.API.shop;

public class MenuGetProductListAPI : MenuPrefabBase
{
    bool is_start;

    public getProductListResponse Response { get; private set; }
    public ErrorClass Error { get; private set; }

    void Start()
    {
        is_start = true;
        GameSystem.instance.loading.play();
        Begin();
    }

    void OnEnable()
    {
        if(is_start) {
            GameSystem.instance.loading.play();
            Begin();
        }
    }

    void Begin() {
        // If a connection is already running, all tasks are killed and no request is sent, so the
        // failure path ends loading and changes state.
        if (GameSystem.instance.api_manager.IsConnect())
        {
            GameSystem.instance.api_manager.killAllTask();
            Failure(null);
            return;
        }
        string session_id = GameSystem.instance.data_system.user_param.session_id;
        // The same fixed class id is sent with every product list request.
        int character_class_id = 170600001;
        getProductList api = new getProductList(
                                        new getProductListRequest(session_id, character_class_id),
                                        (getProductListResponse res, ErrorClass error) => {
                                            Success(res, error);
                                        },
                                        (HttpJobParam failure) =>
                                        {
                                            Failure(failure);
                                        },
                                        (HttpJobParam timeout) =>
                                        {
                                            TimeOut(timeout);

                                        });

        GameSystem.instance.api_manager.AddOrder(api.GetJobParam);
        GameSystem.instance.api_manager.begin();
    }

    /// <summary>
    /// NextState("Success") is reached even when error is not null, so anything reading this
    /// component must check Error as well as Response.
    /// </summary>
    private void Success(getProductListResponse res, ErrorClass error) {
        this.Response = res;
        this.Error = error;
        GameSystem.instance.data_system.speedrun_system.menuGetProductListAPI = this;
        GameSystem.instance.loading.end();
        NextState("Success");
    }

    private void Failure(HttpJobParam api)
    {
        GameSystem.instance.data_system.speedrun_system.menuGetProductListAPI = null;
        GameSystem.instance.loading.end();
        NextState("Failure");
    }

    /// <summary>
    /// A timeout ends the loading display and queues the same job again, with no state change. The
    /// state changes only when the retried job later succeeds or fails, and the loading display is
    /// not restarted for the retry.
    /// </summary>
    private void TimeOut(HttpJobParam api)
    {
        GameSystem.instance.data_system.speedrun_system.menuGetProductListAPI = null;
        GameSystem.instance.loading.end();
        GameSystem.instance.api_manager.AddOrder(api);
        GameSystem.instance.api_manager.begin();
    }
}
