using UnityEngine;

/// <summary>
/// Grants every memoria to the user (debug). Debug request that tracks completion itself, as limitBreakMemoriaAPI does.
/// </summary>
public class getAllMemoriaAPI
{
    private bool is_end_ = false;
    private bool is_error_ = false;
    private WebClient.API.debug.getAllMemoriaAPI API_ = new WebClient.API.debug.getAllMemoriaAPI();
    private string session_id_ = string.Empty;
    private string friend_id_ = string.Empty;

    /// <summary>
    /// Session ID
    /// </summary>
    public string session_id
    {
        get { return this.session_id_; }
        set { this.session_id_ = value; }
    }

    /// <summary>
    /// friend ID
    /// </summary>
    public string friend_id
    {
        get { return this.friend_id_; }
        set { this.friend_id_ = value; }
    }

    /// <summary>
    /// API通信が終了しているか
    /// </summary>
    public bool is_end
    {
        get { return this.is_end_; }
    }

    /// <summary>
    /// エラーになったかどうか
    /// </summary>
    public bool is_error
    {
        get { return this.is_error_; }
    }

    /// <summary>
    /// Must run before Request: it attaches the handlers and resets both flags.
    /// </summary>
    public void Init()
    {
        this.API_.success_handler = this.Success;
        this.API_.failure_handler = this.Failure;

        this.is_end_ = false;
        this.is_error_ = false;
    }

    public void Request()
    {
        this.API_.Request(this.session_id_, this.friend_id_);
    }

    public void Success(WebClient.API.debug.getAllMemoriaResponse res)
    {
        if (res.result == 0)
        {
            Debug.Log("データにエラーがありそうです");
        }
        this.is_end_ = true;
    }

    public void Failure(WebClient.API.ErrorClass in_error)
    {
        Debug.Log("API Error code = " + in_error.code + " / msg = " + in_error.message);
        this.is_error_ = true;
        this.is_end_ = true;
    }
}
