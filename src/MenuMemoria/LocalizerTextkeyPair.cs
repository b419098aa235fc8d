/*
 * Drives one localized label from either an int or a fixed string. Positive numbers select the
 * valid-data key with the number inserted. Zero, negative numbers or an empty fixed text fall back
 * to the invalid-data key.
 */
using UnityEngine;

namespace MenuMemoria
{
	[System.Serializable]
	public class LocalizerTextkeyPair
	{
	    [SerializeField] private LocalizeUILabel localizer_;
		[SerializeField] private string textkey_on_valid_data_;
		[SerializeField] private string textkey_on_invalid_data_;
	    
		public void SetData( int value )
		{
			localizer_.InsertText = new[] { value.ToString() };
			localizer_.Key             = value <= 0 ? textkey_on_invalid_data_ : textkey_on_valid_data_;
	    }
		public void SetFixedKey( string fixed_text )
		{
			if ( string.IsNullOrEmpty( fixed_text ) )
			{
				localizer_.Key = textkey_on_invalid_data_;
			}
			else
			{
				localizer_.SetText( fixed_text );
			}
		}
	}
}
