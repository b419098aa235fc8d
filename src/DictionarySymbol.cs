/*
 * Wraps one symbol master row and reads names, flavor text and rarity from it. The main effect is
 * shown as a text-manager name plus a level-scaled value, with "%" added unless SymbolParam treats
 * the type as additive.
 */
using System;

/// 記章辞書データ
[Serializable]
public class DictionarySymbol
{
	public WebClient.Struct.DicSymbol symbol = new WebClient.Struct.DicSymbol();	//!< 記章マスター

	/// 能力種別(SYMBOL_MAIN_PARAMの値)毎のテキストキー
	static readonly string[] param_key_list_ = { string.Empty, "hp", "attack", "defence", "speed", "critical_rate", "critical_damage", "hp", "attack", "defence", "speed" };

	public string GetSymbolName()		{ return Seven.GetName( symbol.symbol_id ); }
	public string GetSymbolFlavorText()	{ return Seven.GetFlavor( symbol.symbol_id ); }
	public int GetSymbolRarity()		{ return symbol.rarity; }

	public string GetParamKey( int param_type )
	{
		// param_type must be 0 to 10; 0 maps to an empty key, and 7 to 10 repeat the keys of 1 to
		// 4.
		return param_key_list_[ param_type ];
	}

	public string GetMainEffectName()
	{
		TextManager.TextData data = GameSystem.instance.text_manager.GetTextData( GetParamKey( symbol.main_effect_type ) );
		// A missing text entry gives an empty string.
		return data == null ? string.Empty : data.text;
	}

	/// <summary>
	/// Grows linearly with the level up to the full value at max_level, as SymbolParam does.
	/// </summary>
	public string GetMainEffectValue( int level, int max_level )
	{
		// The int cast drops the fraction: 25 at level 3 of 10 gives 7.5, shown as 7.
		int value = (int)( symbol.main_effect_value * ( (float)level / (float)max_level ) );
		return value.ToString() + AddPercentText( symbol.main_effect_type );
	}

	/// 加算タイプ以外は"%"
	public string AddPercentText( int param_type )
	{
		return new SymbolParam().IsAddType( (GameDefine.SYMBOL_MAIN_PARAM)param_type ) ? string.Empty : "%";
	}
}
