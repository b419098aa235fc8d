/*
 * Holds one request's URL, retry count, stall timeout, form and callback, and builds its encrypted
 * POST body. Callers first append pairs with addPostParam. They then call setPostParameter, which
 * Base64-encodes the accumulated text as UTF-8 and encrypts it with KEY and VI. Last,
 * SetEncryptRequestParam puts the encrypted text into the form. HttpRequest reads the public
 * fields to run the request.
 */
using UnityEngine;

namespace WebClient
{
    public class HttpJobParam
    {
        public string url_;         //URL
        public int retry_;          //リトライ回数
        public int timeOut_;        //タイムアウト
        public WWWForm form_;       //ポストフォーム

        /// <summary>
        /// HttpRequest's coroutine calls this receiver's decode, isDecoding, setJsonData, Success,
        /// Failure and TimeOut.
        /// </summary>
        public HttpReceiveInterface receive_;   //受信したデータやレスポンスを受け取る用のコールバック

        private string key_ = WebConfig.DUMMY_TYPE;       //暗号化key
        private string vi_ = WebConfig.DUMMY_MODE;        //暗号化vi

        private string param_ = string.Empty;                   //ポストパラメータ
        private const string CHAIN = "="; //連結演算子

        //暗号化
        private Encryption encryption;

        /// <summary>
        /// retry becomes HttpRequest's retry limit and timeOut its no-progress limit in
        /// milliseconds.
        /// </summary>
        public HttpJobParam(string url, HttpReceiveInterface receive, int retry = 5, int timeOut = 10000)
        {
            url_ = url;
            receive_ = receive;
            retry_ = retry;
            timeOut_ = timeOut;

            encryption = new Encryption();
        }

        #region Properties
        /// <summary>
        /// key
        /// </summary>
        public string KEY
        {
            get { return key_; }
            set { key_ = value; }
        }

        /// <summary>
        /// vi
        /// </summary>
        public string VI
        {
            get { return vi_; }
            set { vi_ = value; }
        }

        public string param
        {
            get { return param_; }
        }

        //暗号化済みかどうか
        public bool IsEncoding
        {
            get { return encryption.is_encoding; }
        }

        #endregion

        #region PublicMethod

        /// <summary>
        /// Creates the form on first use, so a job built without a form still gets one before the
        /// encrypted field is added.
        /// </summary>
        void formExistingConfirmation()
        {
            if (form_ == null)
            {
                form_ = new WWWForm();
            }
        }



        /// <summary>
        /// ポストパラメータの設定
        /// </summary>
        public void setPostParameter()
        {
            formExistingConfirmation();

            //POSTデータエンコード
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");
            // param_ is replaced by its encoded form, so this step belongs after the last
            // addPostParam; the encryption then works on the Base64 text, not on the raw pairs.
            param_ = System.Convert.ToBase64String(enc.GetBytes(param));

            //暗号化する
            encryption.Encode(param, KEY, VI);
        }


        /// <summary>
        /// 暗号化された文字列を、POSTのKEY名をつけて渡す
        /// </summary>
        public void SetEncryptRequestParam()
        {
            //暗号化した文字をKey
            form_.AddField("seven_request_parameter", encryption.result_text);
        }


        /// <summary>
        /// KeyBalueにしてParamに文字列を連結
        /// :value int
        /// </summary>
        public void addPostParam(string key, int value)
        {
            // Example: addPostParam("id", 5) then addPostParam("name", "a") leaves param_ as
            // "id=5&name=a&", trailing separator included.
            param_ += key + CHAIN + value.ToString() + "&";
        }

        /// <summary>
        /// KeyBalueにしてParamに文字列を連結
        /// :value long
        /// </summary>
        public void addPostParam(string key, long value)
        {
            param_ += key + CHAIN + value.ToString() + "&";
        }

        /// <summary>
        ///  KeyBalueにしてParamに文字列を連結
        /// :value string
        /// </summary>
        public void addPostParam(string key, string value)
        {
            // A null value throws NullReferenceException on ToString.
            param_ += key + CHAIN + value.ToString() + "&";
        }

        #endregion
    }
}
