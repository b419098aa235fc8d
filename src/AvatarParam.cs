/*
 * Holds one avatar's appearance as integer IDs plus a list of accessory IDs. The usable
 * constructor takes the character ID and derives a default hair ID from it. The parameterless
 * constructor is marked Obsolete with the error flag set, so any call to it fails to compile.
 */
using System;
using System.Collections.Generic;

/// 操作中ゲームパラメータ
[Serializable]
public class AvatarParam
{
	/// キャラクターインスタンスID
	public int					instance_id 	= 0;
	/// キャラクターID
	public int 					character_id	= 0;
	// 武器データ
	public int 					weapon_id		= 0;
	/// 髪型ID
	public int					hair_id			= 0;
	/// 顔ID
	public int					face_id			= 0;
	/// 体ID
	public int					body_id			= 0;
	/// 装飾品ID
	public List<int>			accessories_id_list	= new List<int>();

	/// コンストラクタ
	/// @param set_character_id	キャラID
	public AvatarParam( int	set_character_id )
	{
		character_id = set_character_id;
		// This must run after the assignment above because the hair ID depends on character_id.
		// For example, 123 % 100 = 23, so the hair ID is 210090001 + 2300000 = 212390001.
		SetDefaultHairId();
	}

	/// コンストラクタ
	[Obsolete ("Please Set character_id! \"new AvatarParam( int set_character_id )\"" ,true )]
	public AvatarParam()
	{
	}

	/// ヘアIDをデフォルトのヘアIDに設定
	public void			SetDefaultHairId()		{	hair_id = 210090001 + 100000 * ( character_id % 100 );	}

	/// クローン生成
	public AvatarParam	Clone()
	{
		var result = (AvatarParam)MemberwiseClone();
		// MemberwiseClone copies only the list reference, so a new list is built here to keep
		// accessory edits on the clone apart from this instance.
		result.accessories_id_list = new List<int>( accessories_id_list );
		return result;
	}
}
