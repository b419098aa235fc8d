/*
 * Builds on-screen character models. A load request reads a character definition through
 * FigureModelData and spawns a model prefab from the "Adventure" pool under the main or sub root.
 * It then binds the model to the newest definition, waits for its atlas, shows type 0 and
 * registers it. Callers poll is_load, which drops to false as soon as load or download is called
 * and rises when the coroutine finishes. end hands every tracked object back to the pool, and
 * setLayer later moves a registered model between the roots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 立ち絵コントローラ
/// </summary>
public class FigureCtrl : MonoBehaviour {

	bool				is_end_				= false;						//終了フラグ
	bool				is_load_			= false;						//読み込みフラグ
	[SerializeField] FigureData			figure_data_;								//立ち絵データ
	[SerializeField] GameObject			prefab_figure_;								//立ち絵プレハブ
	private List<FigureObj>				figure_list_		= new List<FigureObj>();//立ち絵オブジェクトリスト
	[SerializeField] GameObject			rootMain_;									//メインカメラ下のルートオブジェクト
	[SerializeField] GameObject			rootSub_;									//サブカメラしたのルートオブジェクト
	[SerializeField] FigureModelData	figure_model_data_;							//新立ち絵データ
	[SerializeField] GameObject			prefab_figure_model_;						//新立ち絵プレハブ
	/// <summary>
	/// Models in the order they finished loading. setLayer takes an index into this list, and each
	/// position sets a depth band.
	/// </summary>
	private List<FigureModel>			figure_model_list_	= new List<FigureModel>();//立ち絵オブジェクトリスト

	//プロパティ--------------------------------------------------

	public bool	is_load {
		get{return is_load_;}
	}
	public bool is_end {
		get{return is_end_;}
	}
	public List<FigureObj> figure_list {
		get{return figure_list_;}
	}
	public List<FigureModel> figure_model_list {
		get{return figure_model_list_;}
	}
	public GameObject rootMain {
		get{return rootMain_;}
		set{rootMain_ = value;}
	}
	public GameObject rootSub {
		get{return rootSub_;}
		set{rootSub_ = value;}
	}
	public FigureData figure_data {
		get{return figure_data_;}
	}
	public GameObject prefab_figure {
		get{return prefab_figure_;}
	}

	//--------------------------------------------------

	//読み込み
	IEnumerator	downloadCoroutine(string file_path,string file_name,bool camera_main) {

		// StartCoroutine runs this body up to the first yield at once, so is_load already reads
		// false when download returns.
		is_load_ = false;

		//立ち絵データ
		figure_model_data_.download(file_path,file_name);
		while (true) {
			if (figure_model_data_.is_load) {
				//読み込み完了
				break;
			}
			yield return null;
		}

		is_load_ = true;

		yield return null;
	}

	//読み込み
	IEnumerator	loadCoroutine(string file_path,string file_name,bool camera_main) {

		is_load_ = false;

		//読み込み待ち
		figure_model_data_.load(file_path,file_name);
		while (true) {
			if (figure_model_data_.is_load) {
				//読み込み完了
				break;
			}
			yield return null;
		}

		//プレハブ設置
		GameObject obj = GameSystem.instance.pool_system.Spawn("Adventure",prefab_figure_model_.transform,Vector3.zero,Quaternion.identity,null).gameObject;

		if (camera_main) {
			obj.transform.parent = rootMain_.transform;
			Utility.SetLayerAllChildren(obj.transform,LayerMask.NameToLayer("ADVMain"));
		}else{
			obj.transform.parent = rootSub_.transform;
			Utility.SetLayerAllChildren(obj.transform,LayerMask.NameToLayer("ADVSub"));
		}

		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;

		FigureModel figure_model = obj.GetComponent<FigureModel>();
		// FigureModelData.loadText appends one Data per file, so the last entry is the definition
		// just read.
		figure_model.setData(figure_model_data_.data[figure_model_data_.data.Count - 1]);
		figure_model.loadAtlas();

		while (true) {

			if (figure_model.is_load) {
				break;
			}

			yield return null;
		}

		figure_model.setType(0);
		// Each model gets its own band of 100: the first starts at 10 and the second at 110, so
		// later models draw above earlier ones. FigureModel.setDepth adds up to 10 within the
		// band.
		figure_model.setDepth(10 + figure_model_list_.Count*100);

		figure_model_list_.Add(figure_model);

		is_load_ = true;

		yield return null;
	}

	//--------------------------------------------------
	//読み込み
	public	void	download(string file_path,string file_name) {
		StartCoroutine(downloadCoroutine(file_path,file_name,true));
	}

	//読み込み
	public	void	load(string file_path,string file_name) {
		// Always targets the main camera root; setLayer can move the model to the sub root
		// afterwards.
		StartCoroutine(loadCoroutine(file_path,file_name,true));
	}

	//--------------------------------------------------
	public void	end() {

		// is_end stays false while objects are being returned and becomes true once both lists are
		// empty.
		is_end_ = false;

		foreach (FigureObj list in figure_list_) {
			list.end();
			GameSystem.instance.pool_system.Despawn("Adventure",list.transform);
		}
		figure_list_.Clear();

		foreach (FigureModel list in figure_model_list_) {
			list.end();
			GameSystem.instance.pool_system.Despawn("Adventure",list.transform);
		}
		figure_model_list_.Clear();

		is_end_ = true;
	}
	//--------------------------------------------------
	public	void	setLayer(int id,bool camera_main) {

		// id is a position in figure_model_list_, so an index past the end throws. The layer is
		// reapplied to every child after reparenting.
		GameObject obj = figure_model_list_[id].gameObject;

		if (camera_main) {
			obj.transform.parent = rootMain_.transform;
			Utility.SetLayerAllChildren(obj.transform,LayerMask.NameToLayer("ADVMain"));
		}else{
			obj.transform.parent = rootSub_.transform;
			Utility.SetLayerAllChildren(obj.transform,LayerMask.NameToLayer("ADVSub"));
		}
	}

}
