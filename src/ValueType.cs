/// ボーナス値の種別: bonus entries below kAdd are left out of the arena bonus list
public enum ValueType
{
	kNone,
	kAdd,
}
