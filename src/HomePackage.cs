//=============================================================================
//
//  HomePackage.cs
//  ホームパッケージ購入管理クラス<ショップ関連:Home>
//
//=============================================================================
using UnityEngine;
using WebClient.Struct;
using ManageIdTable;

///<summary>
///SaleListBase基底クラスを継承し以下を行う。
///ホーム内のパッケージ情報を1件取得。
///ホーム内のパッケージを購入。
///</summary>
public class HomePackage:SaleListBase {

	///<summary>
	///パッケージ情報書き換え時に呼ばれるコールバック
	///</summary>
	public System.Action<int> init_call_back;

	///<summary>
	///ボタン押下時に呼ばれるコールバック
	///</summary>
	public System.Action<ShopItemData> call_back;

	
	///<summary>
	///ショップデータ
	///</summary>
	ShopItemData shop_data_;
	
	///<summary>
	///パッケージID
	///</summary>
	int package_id_;
	
	///<summary>
	///パッケージモデルデータ取得
	///ホームパッケージ以外から呼ばれた場合のみ
	///</summary>
	public void SetPackageData ( ShopItemData data, int package_id ){

		// パッケージIDの格納			
		package_id_ = package_id;
		
		// データ格納
		shop_data_ = new ShopItemData();
		// The new instance is replaced at once, so shop_data_ refers to the caller's object, not a
		// copy.
		shop_data_ = data;

		// データ書き換え処理の登録			
		fade_call_back_ = UpdatePackageData;

		// ショップIDを格納		
		manage_shop_id_ = ManageShopIDs.Payment_Package.Value;
		
		// ショップ種別を格納		
		shop_kind_ = ShopKind.Home;
		
		// Once the sale data is fetched, fade_call_back_ triggers UpdatePackageData, which reports
		// package_id_ through init_call_back.
		GetSaleData( ShopKind.Home, ManageShopIDs.Payment_Package.Value );
	}
	
	///<summary>
	///パッケージデータ更新後処理
	///更新後はパッケージボタン用のUIManagerからの呼び出し
	///</summary>
	public void UpdatePackageData(){
		
		// 初期書き換え処理が登録されていたら呼ばれる			
		if (init_call_back != null) {
			
			init_call_back ( package_id_ );
			
		}
	}


	///<summary>
	///ウィンドウを表示させるためのデータをセット 
	///</summary>
	public void SetWindowData ( ShopItemData data, int package_id ){
		
		// パッケージIDの格納			
		package_id_ = package_id;
		
		// データ格納
		shop_data_ = new ShopItemData();
		shop_data_ = data;

		// 申請データセット
		SetWindow();
		
	}

	///<summary>
	///申請データセット
	///</summary>
	public void SetWindow (){

		// ショップIDを格納		
		manage_shop_id_ = ManageShopIDs.Payment_Package.Value;
		
		// ショップ種別を格納		
		shop_kind_ = ShopKind.Home;
		
		// データ
		item_data_.Clear();
		// The purchase list holds exactly this one package. The earlier items are cleared so a
		// previous window's data cannot be bought.
		item_data_.Add( shop_data_ );
		
		// パッケージボタンからの申請処理の登録			
		call_back_ = ReturnData;
		
		// アイテム購入開始		
		BuyItem(shop_data_);

	}

	/// <summary>
	/// Buttons stay Off while call_back handles the result. With no handler they go back to Normal,
	/// otherwise the screen would stay locked.
	/// </summary>
	public void ReturnData( int success ){

		GameSystem.instance.button_system.state = ButtonState.Off;
		
		if( call_back != null ){
			
			call_back( shop_data_ );
			
		} else {

			GameSystem.instance.button_system.state = ButtonState.Normal;		
			
		}
	}
}
