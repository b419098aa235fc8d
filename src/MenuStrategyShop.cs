/*
 * Shows the strategy shop: the player's current points, the point target of the next floor and
 * three shop plates built from dictionary entries 1 to 3 in a scroll list. The list is built on
 * Start, rebuilt whenever the pooled menu is spawned again, and destroyed when it is despawned.
 * Choosing a plate stores its data on StrategyMain and moves the menu to "Buy"; the back button
 * moves it to "Back".
 */
using UnityEngine;
using System.Collections;

/* 戦略ショップメニューコントローラー */
public class MenuStrategyShop : MenuPrefabBase
{
	
	[SerializeField] UILabel now_point_;							//所持ポイント
	[SerializeField] UILabel next_point_;							//次の階のポイント

	//戦略シーン
	public StrategyMain main_;

	//スクロールリストPrefab
	public Transform prefab_;

	//リスト生成
	public ScrollList scroll_list_;

	//アニメーション
	private MenuScaleAnimation animation_ = null;

	//一時停止処理を無視するのに使用
	private bool first_end = false;

	/* 初期化処理 */
	private void Start()
	{
		//戦略シーンの指定
		GameObject obj = GameObject.Find("StrategyMain");
		main_ = obj.GetComponent<StrategyMain>();

		//初期化
		InitList();
	}

	/* スポーンしたとき */
	void OnSpawned()
	{
		// first_end stays false until InitList has finished once, so the first spawn leaves the
		// build to Start and only later spawns rebuild here.
		if(first_end)
		{
			//戻ってきたとき、リセットから一時停止で戻ってきたとき
			InitList();
		}
	}
	
	/* デスポーンしたとき */
	void OnDespawned()
	{
		//リストのデストロイ
		scroll_list_.DestroyAll("Menu");
	}

	/* リスト初期化 */
	private void InitList()
	{
		//所持ポイント取得
		now_point_.text = GameSystem.instance.data_system.user_param.run_point.ToString();

		//次の階のクリアポイント取得
		next_point_.text = GameSystem.instance.data_system.speedrun_system.floor_data.point.ToString();

		//アイテム生成
		for(int i = 0; i < 3; i++)
		{
			Transform instance = null;
			PoolSystem pool_system;
			StrategyShopData data;
			
			pool_system = null;
			pool_system = GameSystem.instance.pool_system;
			
			//データ設定
			data = new StrategyShopData();
			// Loop indices 0, 1 and 2 look up shop dictionary entries 1, 2 and 3.
			data.shop_data = GameSystem.instance.data_system.dictionary_data_system.GetStrategyShopDictionary(i + 1);

			// インスタンス生成
			instance = pool_system.Spawn( "Menu", prefab_, Vector3.zero, Quaternion.identity, null );

			//設定
			MenuStrategyShopPlate plate = instance.GetComponent<MenuStrategyShopPlate>();
			// Each plate gets PushItem as its callback, so choosing any plate ends in the "Buy"
			// state with that plate's data.
			plate.SetPlate( data, PushItem, main_ );

			//プレートのリストの追加
			main_.shop_plate_list.Add( plate );
			
			//リストに追加
			scroll_list_.SetList( instance );
		}

		//アニメーションコンポーネント取得
		if(animation_ == null)
		{
			animation_ = this.GetComponent<MenuScaleAnimation>();
		}
		
		//アニメーションセット
		if(animation_ != null)
		{
			StartCoroutine(WaitAnimation());
		}
		
		//整列させておく
		scroll_list_.AlignmentList();

		//1回起動したらtrue
		first_end = true;
	}

	/* 商品をプッシュした時 */
	public void PushItem(StrategyShopData data)
	{
		//決定音
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0001" );

		//商品データの格納
		main_.select_item_ = data;

		//次のステートへ
		NextState("Buy");
	}

	/* 戻るボタンをプッシュした時 */
	public void PushBack()
	{
		//もどった時の音
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003" );

		//次のステートへ
		NextState("Back");
	}

	/* リスト整列待ちコルーチン */
	private IEnumerator WaitAnimation()
	{
		// Realigns the list every frame while the scale animation plays, and once more in the
		// frame it reports finished.
		while(true)
		{
			//アニメーションが終わったらbreak
			if( animation_.isEnd() == true )
				break;
			
			scroll_list_.AlignmentList();
			yield return null;
		}
		
		scroll_list_.AlignmentList();
	}
}
