/*
 * Holds one battle dialog entry: its id, log text and type, plus several flags and numbers. Clone
 * returns a shallow copy whose strings are shared but immutable.
 */
using System;

/// バトルダイアログ辞書データ
[Serializable]
public class DictionaryDialog
{
	public string				dialog_id				= string.Empty;	//!< ダイアログID(9桁)
	public string				log_text				= string.Empty;	//!< LOGのテキスト
	public DIALOG_LOG_TYPE_ID	log_type_;								//!< LOG種別
	public int					good_job_flag			= 0;			//!< イイネフラグ
	public int					talk_priority			= 0;			//!< 発言優先度
	public int					request_orde_number		= 0;			//!< 依頼発注番号
	public int					request_consent_number	= 0;			//!< 依頼承認番号

	public DictionaryDialog Clone()
	{
		return (DictionaryDialog)MemberwiseClone();
	}
}
