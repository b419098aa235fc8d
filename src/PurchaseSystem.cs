/*
 * Wraps Unity IAP for consumable products and exposes its progress as flags that callers poll,
 * mainly is_end, is_init, is_failed, is_purchase and is_payment. Init registers each distinct
 * product with one ConfigurationBuilder and starts UnityPurchasing, whose callbacks store the
 * controller and set the init flags. PurchaseItem starts a purchase, and ProcessPurchase queues
 * every purchased product in progress_data and returns Pending, so the store keeps the transaction
 * open. payment or CheckReceipt then runs paymentCoroutine, which sends each queued receipt to the
 * server through paymentGooglePlayAPI, one at a time behind is_payment_inprogress, then logs
 * analytics and confirms the pending purchase. RestoreTransactions uses the Apple extension, and
 * on success it runs CheckReceipt and then refreshes user data and the status bars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using WebClient.Struct;

/// <summary>
/// Implements IStoreListener so that UnityPurchasing.Initialize(this, builder_) can call back
/// OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed.
/// </summary>
public class PurchaseSystem : MonoBehaviour, UnityEngine.Purchasing.IStoreListener
{
    /// <summary>
    /// Assigned only in OnInitialized, so PurchaseItem and PurchaseComplate depend on a successful
    /// Init. PurchaseItem guards this with is_init_.
    /// </summary>
    private IStoreController controller_ = null;
    /// <summary>
    /// Obtained in OnInitialized. RestoreTransactions calls it directly, so a restore must come
    /// after a successful initialization.
    /// </summary>
    private IAppleExtensions apple_extensions_ = null;
    /// <summary>
    /// Created on the first Init after construction or Reset and reused afterwards, so products
    /// added by later Init calls build up in the same configuration.
    /// </summary>
    private ConfigurationBuilder builder_ = null;

    /// <summary>
    /// Passed to the Google Play configuration through SetPublicKey when the builder is first
    /// created.
    /// </summary>
    private string apikey_ = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    // 商品データリスト
    private List<ProductData> product_data_ = new List<ProductData>();

    /// <summary>
    /// receipt_, product_id_ and the other per-purchase fields are copied from the entry being
    /// checked in paymentCoroutine, so PurchaseComplate and the log methods can read them.
    /// </summary>
    private string receipt_ = string.Empty;
    private string product_id_ = string.Empty;

    /// <summary>
    /// General completion flag. Each operation clears it when it starts, and a callback or
    /// coroutine sets it when the operation finishes.
    /// </summary>
    private bool is_end_ = false;
    private bool is_init_ = false;
    private bool is_init_end_ = false;

    private bool is_purchase_ = false;
    private bool is_restored_ = false;
    private bool is_failed_ = false;
    private bool is_payment_ = false;
    private bool is_restored_end_ = false;
    private Product purchased_product_ = null;
    private ShopItemData select_item_ = null;
    private string developer_payload_ = string.Empty;
    private string transaction_id_ = string.Empty;
    /// <summary>
    /// Public switch that ProcessPurchase reads to choose its branch. Both branches still set
    /// is_purchase_ and is_end_.
    /// </summary>
    public bool purchase_item_ = false;

    /// <summary>
    /// Lock shared by paymentCoroutine runs. A run waits while it is true, sets it, and clears it
    /// before it ends or retries.
    /// </summary>
    private bool is_payment_inprogress = false;

    /// <summary>
    /// One entry per ProcessPurchase call, added with no duplicate check. PurchaseItem clears the
    /// list, and paymentCoroutine marks each entry done.
    /// </summary>
    private List<ProgressProductData> progress_data = new List<ProgressProductData>();

    /// <summary>
    /// A single API object reused for every receipt request. Reset replaces it.
    /// </summary>
    private paymentGooglePlayAPI api_ = new paymentGooglePlayAPI();

    /// <summary>
    /// Its fields match the top-level receipt JSON keys that ProductLog reads: Store, TransactionID
    /// and Payload.
    /// </summary>
    public class Receipt
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }

    /// <summary>
    /// 課金処理中の商品データ
    /// </summary>
    public class ProgressProductData
    {
        /// <summary>
        /// Set true by paymentCoroutine after the server check ends, except on its retry path.
        /// </summary>
        public bool progress_status = false;                    // true:課金処理終了

        public Product purchased_product = null;
        public string product_id = string.Empty;                // 識別用,デバッグ用
        public string receipt = string.Empty;                   // レシート
        public string transaction_id = string.Empty;            // 識別用,デバッグ用
    }

    /// <summary>
    /// 商品データ
    /// </summary>
    [System.Serializable]
    public class ProductData
    {
        public string name_;            // アイテム名
        /// <summary>
        /// Used both as the key for the duplicate check in Init and as the store-specific id paired
        /// with store_ in the product's IDs.
        /// </summary>
        public string id_;              // ストアで使われるproductid
        public string store_;           // ストア名
    }

    /// <summary>
    /// コントローラー
    /// </summary>
    public IStoreController controller {
        get { return controller_; }
    }

    public bool is_end {
        get { return is_end_; }
    }

    public bool is_init {
        get { return is_init_; }
    }

    public bool is_init_end {
        get { return is_init_end_; }
    }

    public bool is_purchase {
        get { return is_purchase_; }
    }

    public bool is_restored {
        get { return is_restored_; }
    }

    public bool is_failed {
        get { return is_failed_; }
    }

    public bool is_payment {
        get { return is_payment_; }
    }

    public bool is_restored_end {
        get { return is_restored_end_; }
    }

    public string receipt {
        get { return receipt_; }
    }

    public ShopItemData select_item {
        get { return select_item_; }
    }

    public string developer_payload {
        get { return developer_payload_; }
    }

    /// <summary>
    /// TrueForAll returns true on an empty list, so with nothing queued this reads as ended. For
    /// that reason CheckReceipt also tests Count.
    /// </summary>
    public bool is_all_progress_ended {
        get { return progress_data.TrueForAll( status => status.progress_status ); }
    }

    /// <summary>
    /// user_param and data_system are looked up through GameSystem.instance on every access, with
    /// nothing cached.
    /// </summary>
    UserParam user_param { get { return data_system.user_param; } }

    DataSystem data_system { get { return GameSystem.instance.data_system; } }

    /// <summary>
    /// Returns every field to its initial value. Because the controller and the Apple extension
    /// become null, Init must succeed again before any purchase or restore.
    /// </summary>
    public void Reset() {
        controller_ = null;
        apple_extensions_ = null;
        builder_ = null;

        is_end_ = false;

        is_init_ = false;
        is_init_end_ = false;
        is_purchase_ = false;
        is_restored_ = false;
        is_failed_ = false;
        is_payment_ = false;
        is_restored_end_ = false;

        product_data_ = new List<ProductData>();
        receipt_ = string.Empty;
        product_id_ = string.Empty;
        purchased_product_ = null;
        select_item_ = null;
        developer_payload_ = string.Empty;
        transaction_id_ = string.Empty;

        purchase_item_ = false;

        is_payment_inprogress = false;
        progress_data = new List<ProgressProductData>();

        api_ = new paymentGooglePlayAPI();
    }

    /// <summary>
    /// Clears the result flags, adds the new products and starts initialization. The caller waits
    /// for is_init_end_, which both the success callback and the failure callback set.
    /// </summary>
    public void Init( List<ProductData> in_data_list ) {
        P_LOG( "Init called and started." );

        is_init_end_ = false;

        is_end_ = false;
        is_init_ = false;
        is_failed_ = false;
        purchased_product_ = null;

        // The builder is made only once, so the Google Play public key is set only on that first
        // call.
        if( builder_ == null ) {
            P_LOG( "builder_ == null" );

            var module = StandardPurchasingModule.Instance();

            builder_ = ConfigurationBuilder.Instance( module );

            builder_.Configure<IGooglePlayConfiguration>().SetPublicKey( apikey_ );
        }

        P_LOG( "in_data_list.Count : " + in_data_list.Count );

        // アイテム情報を保持してブリッジに接続できるようにする
        foreach( var data in in_data_list ) {
            // Duplicates are detected by id_ against every product registered so far, including
            // products from earlier Init calls and earlier items in this list. For example, with
            // an empty product_data_, the list [A, B, A] registers A and B once each.
            bool duplication = false;

            foreach( var data_ in product_data_ ) {
                if( data.id_ == data_.id_ ) {
                    duplication = true;
                }
            }

            if( duplication == false ) {
                product_data_.Add( data );

                // Each product is registered as Consumable, with name_ as the product id and id_
                // as the store-specific id for the store named in store_.
                builder_.AddProduct( data.name_, ProductType.Consumable,
                new IDs() {
                    { data.id_, data.store_ },
                } );
            }
        }

        // Initialization is asynchronous. The result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize( this, builder_ );
    }

    /// <summary>
    /// This is the only place where is_init_ becomes true, which enables PurchaseItem.
    /// </summary>
    public void OnInitialized( IStoreController in_controller, IExtensionProvider in_extensions ) {
        P_LOG( typeof( PurchaseSystem ).Name + ".OnInitialized" );

        controller_ = in_controller;
        apple_extensions_ = in_extensions.GetExtension<IAppleExtensions>();

        P_LOG_PRODUCT( controller_.products.all );

        P_LOG( typeof( PurchaseSystem ).Name + ".OnInitialized is ended" );

        is_end_ = true;
        is_init_ = true;
        is_init_end_ = true;
    }

    /// <summary>
    /// is_init_ stays false here, so PurchaseItem returns false until a later Init succeeds.
    /// </summary>
    public void OnInitializeFailed( InitializationFailureReason error ) {
        P_LOG( "Initialization failed. InitializationFailureReason : " + error );

        is_init_end_ = true;
        is_end_ = true;
        is_failed_ = true;
    }

    /// <summary>
    /// Clears the flags first, because OnTransactionsRestored sets them again when the store
    /// replies.
    /// </summary>
    public void RestoreTransactions() {
        is_restored_ = false;
        is_end_ = false;

        apple_extensions_.RestoreTransactions( OnTransactionsRestored );
    }

    #region IStore
    /// <summary>
    /// 課金成功処理
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs args ) {
        // Called by the store for each new or redelivered purchase. It queues the product for the
        // server check rather than granting it here.
        P_LOG( "*** " + base.GetType().ToString() + ".ProcessPurchase" );

        P_LOG( "----definition.id: " + args.purchasedProduct.definition.id );
        P_LOG( "----definition.storeSpecificId: " + args.purchasedProduct.definition.storeSpecificId );
        P_LOG( "----definition.type: " + args.purchasedProduct.definition.type );

        P_LOG( "----Receipt: " + args.purchasedProduct.receipt );
        P_LOG( "----transactionID: " + args.purchasedProduct.transactionID );

        // ProgressProductData取得
        ProgressProductData data = new ProgressProductData();

        developer_payload_ = string.Empty;
        // Keyed by storeSpecificId, which is the same id PurchaseItem matches against
        // ShopItemData.product_id.
        data.product_id = args.purchasedProduct.definition.storeSpecificId;
        data.purchased_product = args.purchasedProduct;
        data.receipt = args.purchasedProduct.receipt;
        progress_data.Add( data );

        P_LOG( "/_/_/_/_/_/_/_/_/******----- First ProcessPurchase" );

        P_LOG( "purchase_item_ : " + purchase_item_ );
        P_LOG( "data.transaction_id : " + data.transaction_id );

        if( purchase_item_ == false ) {
            bool is_payment = false;

            // A non-empty transactionID takes the branch that clears is_payment_ for the later
            // receipt check. Either branch ends with is_purchase_ and is_end_ true.
            if( args.purchasedProduct.transactionID != string.Empty ) {
                P_LOG( "_/_/_/_/_/----------Have Receipt" );

                // コルーチンで確認ループがある為、終了判定用フラグを初期化
                is_payment_ = false;
                is_end_ = false;

                is_restored_ = false;
                is_payment = true;
            }

            if( is_payment == false ) {
                P_LOG( "_/_/_/_/_/----------No Receipt" );
                // コルーチンで確認ループがない為、終了判定用フラグをセット
                is_purchase_ = true;
                is_end_ = true;
                is_init_end_ = true;
            } else {
                P_LOG( "フロー" );
                is_purchase_ = true;
                is_end_ = true;
            }
        } else {
            P_LOG( "_/_/_/_/_/----------Init Purchase == true" );
            is_purchase_ = true;
            is_end_ = true;
        }

        // Pending leaves the transaction open until ConfirmPendingPurchase in PurchaseComplate.
        // Unity IAP delivers unconfirmed purchases to ProcessPurchase again after a later
        // initialization.
        return PurchaseProcessingResult.Pending;
    }

    ///<summary>
    /// 通信処理によるレシートチェック
    ///</summary>
    public IEnumerator CheckReceipt() {
        // Checks the queued entries strictly one after another, because each yield waits for that
        // entry's paymentCoroutine to finish.
        P_LOG( "_/_/_/_/_/----------CheckReceipt" );
        P_LOG( "progress_data.Count" + progress_data.Count );
        foreach( var data in progress_data ) {
            yield return StartCoroutine( paymentCoroutine( data ) );
        }

        // プログレスデータの登録が「0」だった場合は待機処理を行わない
        if( is_all_progress_ended && progress_data.Count > 0 ) {
            // The user-data refresh runs only when every queued entry has been marked done.
            yield return StartCoroutine( UpdateRestore() );
        }
    }

    /// <summary>
    /// is_purchase_ stays false because PurchaseItem cleared it, so the caller sees is_end with
    /// is_failed set.
    /// </summary>
    public void OnPurchaseFailed( Product item, PurchaseFailureReason r ) {
        P_LOG( "*** " + base.GetType().ToString() + ".OnPurchaseFailed" );
        P_LOG( "Purchase failed: " + item.definition.id );
        P_LOG( r.ToString() );

        is_failed_ = true;
        is_end_ = true;
    }

    /// <summary>
    /// リストア処理
    /// </summary>
    void OnTransactionsRestored( bool success ) {
        P_LOG( "*** " + base.GetType().ToString() + ".OnTransactionsRestored: " + success );

        // On failure, is_init_ is cleared, so PurchaseItem refuses purchases until Init runs
        // again.
        if( success == false ) {
            // 不具合終了
            is_init_ = false;
            is_restored_ = true;
            is_restored_end_ = true;
            is_end_ = true;

            return;
        }

        // On success, the queued receipts are checked in a coroutine before the restore is
        // reported as finished.
        StartCoroutine( WaitRestored() );
    }

    IEnumerator WaitRestored() {
        // is_restored_end_ is set only after CheckReceipt, so during the first restore
        // paymentCoroutine takes its is_restored_end_ == false branch.
        yield return StartCoroutine( CheckReceipt() );

        // 正常終了
        is_restored_end_ = true;
        is_end_ = true;
    }

    #endregion

    /// <summary>
    /// アイテムを購入する
    /// </summary>
    /// <param name="in_item">購入するアイテム</param>
    /// <returns>bool</returns>
    public bool PurchaseItem( ShopItemData in_item ) {
        // Returns true once InitiatePurchase has been called. It returns false if initialization
        // has not succeeded, if no store product matches, or if the match is not available to
        // purchase.
        P_LOG( "*** " + base.GetType().ToString() + ".PurchaseItem" );
        P_LOG( "is_init_:" + is_init_ );
        P_LOG( "is_purchase_:" + is_purchase_ );

        // リストの中身をクリアする
        progress_data.Clear();

        // is_end_ and is_purchase_ are cleared before the store is asked, so a leftover true from
        // an earlier purchase can't be read as this purchase's result.
        is_end_ = false;
        is_purchase_ = false;

        if( is_init_ == true ) {
            P_LOG( "in_item.product_id : " + in_item.product_id );

            // リストの中に選択したアイテムがあるか確認し、存在するなら購入を開始する
            foreach( var data in controller_.products.all ) {
                P_LOG( "_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/" );
                P_LOG( "_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/_/" );
                P_LOG( string.Empty );
                P_LOG( "data.definition.storeSpecificId : " + data.definition.storeSpecificId );

                // Matching uses the store-specific id, not definition.id, in line with how Init
                // paired id_ with the store name.
                if( data.definition.storeSpecificId == in_item.product_id ) {
                    Product product = data;

                    if( product.availableToPurchase ) {
                        string log = "--- PurchaseSystem.PurchaseItem:" + in_item.product_id + "\n";
                        P_LOG( log );

                        // The selected item is recorded before InitiatePurchase, so it is already
                        // set when the store's callbacks arrive.
                        select_item_ = in_item;

                        // The purchase is asynchronous. Its outcome reaches ProcessPurchase or
                        // OnPurchaseFailed.
                        controller_.InitiatePurchase( product );

                        return true;
                    }
                }
            }
        }

        P_LOG( "--- PurchaseSystem.PurchaseItem Error!!:" + in_item.product_id );
        return false;
    }

    /// <summary>
    /// Checks only the first queued entry, so at least one ProcessPurchase must have happened. On
    /// an empty list the index throws ArgumentOutOfRangeException.
    /// </summary>
    public void payment() {
        is_payment_ = false;
        is_end_ = false;

        is_restored_ = false;
        StartCoroutine( paymentCoroutine( progress_data[ 0 ] ) );
    }

    IEnumerator paymentCoroutine( ProgressProductData data ) {
        P_LOG( "_/_/_/_/_/_/_/_/_/_/待ち処理開始_/_/_/_/_/_/_/_/_/_/" );
        // Coroutines run on the main thread, so testing the flag and setting it with no yield
        // between them lets only one run through at a time.
        while( is_payment_inprogress ) {
            yield return null;
        }
        is_payment_inprogress = true;
        P_LOG( "_/_/_/_/_/_/_/_/_/_/待ち処理終了_/_/_/_/_/_/_/_/_/_/" );

        // The entry is copied into fields because PaymentProcess, PurchaseComplate and the
        // analytics methods read the fields, not the entry.
        receipt_ = data.receipt;
        product_id_ = data.product_id;
        purchased_product_ = data.purchased_product;
        transaction_id_ = data.transaction_id;

        P_LOG( "_/_/_/_/_/----------this.transaction_id_ : " + transaction_id_ );
        P_LOG( "_/_/_/_/_/----------this.receipt_ : " + receipt_ );
        P_LOG( "_/_/_/_/_/----------this.product_id_ : " + product_id_ );

        P_LOG( "_/_/_/_/_/----------GoogleAPIかAplleAPI" );

        P_LOG( "_/_/_/_/_/----------user_param.session_id : " + user_param.session_id );
        P_LOG( "_/_/_/_/_/----------this.developer_payload_ : " + developer_payload_ );
        P_LOG( "_/_/_/_/_/----------this.receipt_ : " + receipt_ );

        /// サーバーにレシート認証依頼
        api_.Request( user_param.session_id, developer_payload_, receipt_ );

        // Polls once per frame until the server request reports that it has ended.
        while( true ) {
            if( api_.is_end ) {
                break;
            }

            yield return null;
        }

        // A server error counts as a failure only when the API does not also report the receipt as
        // already handled.
        if( api_.is_error && api_.is_restored_ == false ) {
            is_failed_ = true;
        } else {
            is_failed_ = false;
        }

        yield return null;

        // Three outcomes. Before any restore has finished, the full PaymentProcess runs. After a
        // restore has finished and the server marks the receipt as already handled, the purchase
        // is only confirmed. Otherwise an error retries and success runs PaymentProcess. Only
        // Reset clears is_restored_end_ again.
        if( is_restored_end_ == false ) {
            P_LOG( "_/_/_/_/_/----------初期化" );
            PaymentProcess();

            is_payment_ = true;
            is_restored_ = true;

        } else if( api_.is_restored_ == true ) {
            P_LOG( "_/_/_/_/_/----------付与済みレシート残ってる" );
            /// レシートで情報取得済ならアイテム付与済み
            PurchaseComplate();

            is_payment_ = false;
            is_restored_ = true;

        } else {
            // Retry path. The lock is released first so the new run can take it. payment()
            // restarts with progress_data[0], and yield break leaves this entry unmarked and
            // is_end_ untouched.
            if( api_.is_error == true ) {
                P_LOG( "_/_/_/_/_/----------エラーでリトライ" );

                is_payment_inprogress = false;
                payment();
                yield break;

            } else {
                P_LOG( "_/_/_/_/_/----------正常終了" );
                // API通信が正常に終わったならゲーム進行
                PaymentProcess();
                is_payment_ = true;
            }
        }

        // The lock is released and the entry is marked done. is_end_ is raised only when every
        // queued entry is done, so a batch reports completion once.
        is_payment_inprogress = false;
        data.progress_status = true;
        P_LOG( "_/_/_/_/_/_/_/_/_/_/待ちフラグ戻し_/_/_/_/_/_/_/_/_/_/ " );

        if( is_all_progress_ended ) {
            is_end_ = true;
        }
    }

    /// <summary>
    /// 購入処理
    /// </summary>
    private void PaymentProcess() {
        /// FaceBookログ
        FaceBookLog();
        /// Tuneログ
        TuneLog();
        /// 水路ログ
        AlmevanLog();
        /// 購入完了処理
        PurchaseComplate();
    }

    /// <summary>
    /// 購入完了処理
    /// </summary>
    private void PurchaseComplate() {
        // Without a stored product nothing is confirmed and only a log call is made.
        if( purchased_product_ == null ) {
            P_LOG( "PurchaseComplate Error!!" );
        } else {
            P_LOG( "PurchaseComplate : " + purchased_product_.receipt );
            controller_.ConfirmPendingPurchase( purchased_product_ );
            // Cleared after confirming, so a second call can't confirm twice. PaymentProcess runs
            // the three analytics logs before this call because they read purchased_product_.
            purchased_product_ = null;
        }
    }

    /// <summary>
    /// 課金アイテムのレシートのログを表示する
    /// </summary>
    private void ProductLog( Product in_purchased_product ) {
        // Parses three nested layers. The outer receipt holds Store, TransactionID and a Payload
        // string. Payload is JSON holding json and signature. json is JSON again, holding the
        // purchase fields. A receipt with a different layout fails in these lookups.
        LitJson.JsonData kakin_jsondata = LitJson.JsonMapper.ToObject( in_purchased_product.receipt );

        string store = (string)kakin_jsondata[ "Store" ];
        string transaction_id = (string)kakin_jsondata[ "TransactionID" ];

        LitJson.JsonData json1 = LitJson.JsonMapper.ToObject( (string)kakin_jsondata[ "Payload" ] );
        LitJson.JsonData json2 = LitJson.JsonMapper.ToObject( (string)json1[ "json" ] );

        string signature = (string)json1[ "signature" ];
        string packageName = (string)json2[ "packageName" ];
        string productId = (string)json2[ "productId" ];
        long purchaseTime = (long)json2[ "purchaseTime" ];
        int purchaseState = (int)json2[ "purchaseState" ];
        string purchaseToken = (string)json2[ "purchaseToken" ];

        P_LOG( "----ProductLog" );
        P_LOG( "Store:" + store );
        P_LOG( "TransactionID:" + transaction_id );
        P_LOG( "packageName:" + packageName );
        P_LOG( "productId:" + productId );
        P_LOG( "signature:" + signature );
        P_LOG( "purchaseToken:" + purchaseToken );
        P_LOG( "purchaseTime:" + purchaseTime );
        P_LOG( "purchaseState:" + purchaseState );
    }

    /// <summary>
    /// Logs every ShopItemData field, with one line for each element of item_id.
    /// </summary>
    private void ShopItemDataLog( ShopItemData in_item ) {
        P_LOG( "----ShopItemDataLog" );
        P_LOG( "sale_item_id:" + in_item.sale_item_id );
        P_LOG( "manage_shop_id:" + in_item.manage_shop_id );

        for( int i = 0; i < in_item.item_id.Count; i++ ) {
            P_LOG( "item_id:" + in_item.item_id[ i ] );
        }

        P_LOG( "discount:" + in_item.discount );
        P_LOG( "start_time:" + in_item.start_time );
        P_LOG( "end_time:" + in_item.end_time );
        P_LOG( "limit_time:" + in_item.limit_time );
        P_LOG( "discount_comment:" + in_item.discount_comment );
        P_LOG( "event_flg:" + in_item.event_flg );


        P_LOG( "pay_item_id:" + in_item.pay_item_id );
        P_LOG( "pay_count:" + in_item.pay_count );
        P_LOG( "sort_value:" + in_item.sort_value );
        P_LOG( "limit_max_pay_count:" + in_item.limit_max_pay_count );
        P_LOG( "buy_limit_flg:" + in_item.buy_limit_flg );
        P_LOG( "product_id:" + in_item.product_id );
        P_LOG( "product_name:" + in_item.product_name );
        P_LOG( "loginbonus_count:" + in_item.loginbonus_count );
        P_LOG( "loginbonus_limit:" + in_item.loginbonus_limit );
    }

    ///<summary>
    ///購入した最新情報を更新する
    ///</summary>
    IEnumerator UpdateRestore() {
        // Requests fresh user data, waits for it, then hands user_param to each status bar that
        // exists in the scene.
        var game_system_ = GameSystem.instance;

        getUserDataAPI API_ = new getUserDataAPI();

        API_.Request();

        while( true ) {
            if( API_.is_end ) {
                break;
            }

            yield return null;
        }

        GameObject obj = null;
        MenuStatusBar bar = null;
        // The parameters are read only after the request has ended.
        UserParam param = game_system_.data_system.user_param;

        // スタミナ
        obj = GameObject.Find( "Stamina" );
        // A status bar that is not in the current scene is skipped.
        if( obj != null ) {

            bar = obj.GetComponent<MenuStatusBar>();
            bar.SetParam( param );
        }

        // バトルポイント
        obj = GameObject.Find( "BattlePoint" );
        if( obj != null ) {
            bar = obj.GetComponent<MenuStatusBar>();
            bar.SetParam( param );
        }

        // ジェム
        obj = GameObject.Find( "Jem" );
        if( obj != null ) {
            bar = obj.GetComponent<MenuStatusBar>();
            bar.SetParam( param );
        }
    }


    /// <summary>
    /// フェイスブック用購買ログ
    /// </summary>
    void FaceBookLog() {
        // Logs a purchase event and a SpentCredits event with the same localized price. The
        // currency comes from game_param, not from the product metadata.
        P_LOG( "Face Book Log" );

        float price = 0;
        string currency = string.Empty;
        var parameters = new Dictionary<string, object>();

        // localizedPrice is a decimal and is narrowed to float here. This line needs
        // purchased_product_, so it must run before PurchaseComplate clears it.
        price = (float)purchased_product_.metadata.localizedPrice;
        currency = data_system.game_param.currency_code;

        parameters[ "fb_content_id" ] = product_id_;
        Facebook.Unity.FB.LogPurchase( price, currency, parameters );

        string eventName = string.Empty;
        float valueToSum = 0;
        var parameters_ = new Dictionary<string, object>();

        eventName = Facebook.Unity.AppEventName.SpentCredits;
        valueToSum = (float)purchased_product_.metadata.localizedPrice;
        parameters_[ "fb_content_id" ] = product_id_;
        Facebook.Unity.FB.LogAppEvent( eventName, valueToSum, parameters_ );
    }

    /// <summary>
    /// Tune用計測イベント
    /// </summary>
    private void TuneLog() {
        P_LOG( "Tune Measure Event" );

        // Reports one item with quantity 1, so revenue equals the unit price. For example, a
        // localized price of 120 gives unitPrice 120 and revenue 120, in the product's ISO
        // currency.
        TuneSDK.TuneItem tuneItem = new TuneSDK.TuneItem( "paidItem" );
        tuneItem.name = purchased_product_.definition.storeSpecificId; // アイテム名
        tuneItem.unitPrice = (double)purchased_product_.metadata.localizedPrice; // 単価
        tuneItem.quantity = 1; // 個数

        TuneSDK.TuneItem[] items = new TuneSDK.TuneItem[ 1 ];
        items[ 0 ] = tuneItem;

        TuneSDK.TuneEvent itemListEvent = new TuneSDK.TuneEvent( "purchase" );
        itemListEvent.eventItems = items;
        itemListEvent.contentId = purchased_product_.definition.id;
        itemListEvent.revenue = (double)purchased_product_.metadata.localizedPrice; // 単価
        itemListEvent.currencyCode = purchased_product_.metadata.isoCurrencyCode; // 通貨コード

        TuneSDK.Tune.MeasureEvent( itemListEvent );

    }

    /// <summary>
    /// 水路ログ
    /// </summary>
    private void AlmevanLog() {
        /// 水路　購入完了報告
        AlmevanPlugin.Instance.sendPurchaseInfo( user_param.friend_id, purchased_product_.metadata.localizedPrice.ToString(), data_system.game_param.currency_code );
    }

    /// <summary>
    /// The body is empty, so log output is discarded. Callers still build every message string.
    /// </summary>
    public void P_LOG( string msg ) {
    }

    /// <summary>
    /// Empty like P_LOG, so the product list passed in OnInitialized is not logged.
    /// </summary>
    public void P_LOG_PRODUCT( IEnumerable< Product > items ) {
    }
}
