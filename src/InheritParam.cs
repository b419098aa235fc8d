/*
 * Carries token strings and an integer expiry. All fields start empty or zero, and Clone copies
 * them with MemberwiseClone.
 */
using System;

[Serializable]
public class InheritParam
{
	/// 以下必須項目---------------------------
	public string	access_token	= string.Empty;
	public string	id_token		= string.Empty;
	public string	refresh_token	= string.Empty;
	public string 	token_type		= string.Empty;

	public int 		expires_in 		= 0;

	public InheritParam()
	{
	}

	public InheritParam Clone()
	{
		var result = (InheritParam)MemberwiseClone();
		return result;
	}
}
