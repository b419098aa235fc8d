/*
 * Generic file-backed dictionary that holds one TemplateParam object and clears, saves or loads it
 * through coroutines. Each public call sets is_end_ to false, starts a coroutine and returns at
 * once. The coroutine polls a thread object every frame and sets is_end_ to true when the work is
 * over, so callers poll is_end, and is_load after a load. Loading reads the file text, parses it
 * as JSON on the JSON thread and passes the result to the derived SetParam.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


[System.Serializable]
public abstract class DictionaryDataBase<TemplateParam, TemplateData> : DictionaryData
    
    where TemplateParam : class, new()
    where TemplateData : class
{
	public TemplateParam          param_    = new TemplateParam();     // 辞書データ(Json用)

	public TemplateParam    param   { get { return this.param_; } }


	private IEnumerator   FileDeleteWait(TemplateParam in_param, string in_file_path, string in_file_name)
	{
		ThreadFile  thread_file = thread_file_ctrl_.FileDelete(in_file_path, in_file_name);
		// Yielding null waits one frame per check, so the delete runs on the file thread while the
		// main loop keeps going.
		while(true)
		{
			if(thread_file.is_end == true)                          break;
			yield return null;
		}
		this.is_end_ = true;

        yield return null;
	}

	private IEnumerator   FileWriteWait(TemplateParam in_param, string in_file_path, string in_file_name)
	{
        ThreadJson<TemplateParam>   thread_json     = thread_json_ctrl_.ToJsonParse<TemplateParam>(in_param);
		while(true)
		{
			if(thread_json.is_end == true)                          break;
			yield return null;
		}

		// An empty JSON text counts as a failed conversion. The file is then not written, but
		// is_end_ is still set below, so is_end alone does not show whether the write happened.
		if(thread_json.text == string.Empty)
		{
			Debug.LogError("DictionaryDataBase.FileWriteWait ThreadJson Error!!");
		}
		else
		{
			// ファイルに書き出し
			string                      data_text       = thread_json.text;
			ThreadFile                  thread_file     = thread_file_ctrl_.FileWriteText(in_file_path, in_file_name, data_text);
			while(true)
			{
				if(thread_file.is_end == true)                      break;
				yield return null;
			}
		}
		
		this.is_end_ = true;

        yield return null;
	}

	private IEnumerator   FileReadWait(TemplateParam in_param, string in_file_path, string in_file_name)
	{
		// 読み込み開始
		ThreadFile  thread_file     = thread_file_ctrl_.FileReadText(in_file_path, in_file_name);
		while(true)
		{
			if(thread_file.is_end == true)                          break;
			yield return null;
		}

		// ファイルの中身を読み込んでみる
		if(thread_file.text != string.Empty)
		{
            // ThreadJsonにてjsonデータを変換する
			ThreadJson<TemplateParam>   thread_json = thread_json_ctrl_.JsonParse<TemplateParam>(thread_file.text);
			// Parsing starts only after the read thread has finished, since it needs the complete
			// file text.
			while(true)
			{
				if(thread_json.is_end == true)                      break;
				yield return null;
			}

			// 取得データを設定する
			if(thread_json.data == null)
			{
				Debug.LogError("DictionaryDataBase.FileReadWait ThreadJson Error!!");
			}
			else
			{
				// 各派生クラスに用意されている関数に渡す
				this.SetParam(thread_json.data);
			}

			// ロード終了
			this.is_load_ = true;
		}
		
		// This line is reached in every case. When the file text is empty, is_load stays false.
		// When the parse returns null, SetParam is skipped but is_load has still been set to true.
		this.is_end_ = true;

        yield return null;
	}


	//! 初期化
	public override void ClearDictionary()
	{
		string                          in_file_path    = path_;
		// None of the param classes shown override ToString, so for them this gives the full type
		// name, for example "Seven_Data_DictionaryParamAccessory". Each param type therefore gets
		// its own file.
		string                          in_file_name    = "Seven_Data_" + param_.ToString();

		is_end_                         = false;
		StartCoroutine(FileDeleteWait(this.param_, in_file_path, in_file_name));
	}


	//! セーブ
	public override void SaveDictionary()
	{
		string                          in_file_path    = path_;
		string                          in_file_name    = "Seven_Data_" + param_.ToString();

		is_end_                         = false;
		StartCoroutine(FileWriteWait(this.param_, in_file_path, in_file_name));
	}


	//! ロード
	public override bool LoadDictionary()
	{
		// ret is never changed, so the return value says nothing about success; the outcome
		// arrives later through is_end and is_load.
		bool    ret                 = true;

		string  in_file_path        = path_;
		string  in_file_name        = "Seven_Data_" + param_.ToString();

		// Both flags are reset before the coroutine starts, so a poll made right after this call
		// cannot see the previous load's result.
		is_load_                    = false;
		is_end_                     = false;
		StartCoroutine(FileReadWait(this.param_, in_file_path, in_file_name));
		
		return ret;
	}


	//! 辞書にデータをセットする
	public abstract void SetParam(TemplateParam in_param);
}
