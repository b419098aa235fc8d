/*
 * Looks up another user by friend id and hands the server's response to a callback the caller
 * supplies.
 */
using System;
using WebClient.API.user;

// ユーザー取得API
public class getUserInfoAPI : MenuAPIBase<getUserInfoResponse, WebClient.API.user.getUserInfoAPI> {
    /// <summary>
    /// Assign this before the response arrives: Success calls it without a null check, and before
    /// base.Success.
    /// </summary>
    public Action<getUserInfoResponse> call_back_ = null;

    public void Request(string friend_id)
    {
        // リクエスト前処理
        GameSystem.instance.request_check_intimacy = true;
        GameSystem.instance.request_get_all_inventory = true;
        GameSystem.instance.request_get_package_list = true;
        GameSystem.instance.request_get_user_data = true;

        Initialize();
        API_.Request(session_id, friend_id);
    }

    // APIリクエスト成功時の処理
    protected override void Success(getUserInfoResponse res)
    {
        // 成功コールバック
        call_back_(res);

        base.Success(res);
    }
}
