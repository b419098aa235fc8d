/*
 * Copies selected position, scale and rotation components from source_ onto output_ every frame,
 * chosen one component at a time by the bits of trace_type_. For each of the three groups with any
 * bit set, Update rebuilds the whole vector through GetOutputValue. Flagged components come from
 * source_; the rest are read back from output_ itself, so they keep their current values.
 */
using UnityEngine;

public class TraceTransform : MonoBehaviour
{
	[System.FlagsAttribute]
	public enum TraceType
	{
		coord_x = 1,
		coord_y = 2,
		coord_z = 4,

		scale_x = 8,
		scale_y = 16,
		scale_z = 32,

		rotate_x = 64,
		rotate_y = 128,
		rotate_z = 256
	};

	public Transform source_;
	public Transform output_;

	[EnumFlags(typeof(TraceType))]
	public TraceType trace_type_;



	//===================
	//メソッド
	//===================
	
	// Update is called once per frame
	void Update ()
	{
		//指定がないならはじく
		if(trace_type_ == 0)
		{
			// With no bits set, nothing on output_ is written.
			return;
		}

		//座標
		if((trace_type_ & (TraceType.coord_x | TraceType.coord_y | TraceType.coord_z)) != 0)
		{
			//値取得
			float x = GetOutputValue(TraceType.coord_x);
			float y = GetOutputValue(TraceType.coord_y);
			float z = GetOutputValue(TraceType.coord_z);

			//座標移動
			output_.localPosition = new Vector3(x, y, z);
		}

		//スケール
		if((trace_type_ & (TraceType.scale_x | TraceType.scale_y | TraceType.scale_z)) != 0)
		{
			//値取得
			float x = GetOutputValue(TraceType.scale_x);
			float y = GetOutputValue(TraceType.scale_y);
			float z = GetOutputValue(TraceType.scale_z);

			//スケール設定
			output_.localScale = new Vector3(x, y, z);
		}

		//クォータニオン
		if((trace_type_ & (TraceType.rotate_x | TraceType.rotate_y | TraceType.rotate_z)) != 0)
		{
			//値取得
			float x = GetOutputValue(TraceType.rotate_x);
			// Rotation is read back as Euler angles, which Unity reports in the 0 to 360 range,
			// and then rebuilt into a quaternion.
			float y = GetOutputValue(TraceType.rotate_y);
			float z = GetOutputValue(TraceType.rotate_z);

			//クォータニオン変換して設定
			output_.localRotation = Quaternion.Euler(x, y, z);
		}
	}



	/// <summary>
	/// Picks the Transform by the single flag asked for. With coord_x and scale_y set, position
	/// becomes (source x, output y, output z) and scale becomes (output x, source y, output z);
	/// rotation is left alone.
	/// </summary>
	private float GetOutputValue(TraceType target_type)
	{
		//参照先の判定
		Transform trans = ((trace_type_ & target_type) != 0) ? source_ : output_;

		//タイプごとに読み込み
		switch(target_type)
		{
		case TraceType.coord_x:		return trans.localPosition.x;
		case TraceType.coord_y:		return trans.localPosition.y;
		case TraceType.coord_z:		return trans.localPosition.z;

		case TraceType.scale_x:		return trans.localScale.x;
		case TraceType.scale_y:		return trans.localScale.y;
		case TraceType.scale_z:		return trans.localScale.z;

		case TraceType.rotate_x:	return trans.localRotation.eulerAngles.x;
		case TraceType.rotate_y:	return trans.localRotation.eulerAngles.y;
		case TraceType.rotate_z:	return trans.localRotation.eulerAngles.z;
		}

		// Reached only for a value that is not exactly one flag, such as a combination of bits.
		Debug.LogWarning("Invalid trace_type");
		return 0.0f;
	}
}
