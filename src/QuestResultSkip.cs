/*
 * Button whose push logs a message and, only when the base push succeeds, plays a sound effect and
 * raises is_push. The flag stays true until a caller clears it through the public setter.
 */
using System.Collections;
using tm.Extensions;
using UnityEngine;

public class QuestResultSkip : Common.UI.Button
{
	private bool is_push_;

	public bool is_push
	{
		get
		{
			return is_push_;
		}
		set
		{
			is_push_ = value;
		}
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	public override void Update()
	{
		base.Update();
	}

	public override bool push()
	{
		Debug.Log("QuestResultSkip.push".Red());
		bool is_ret = base.push();
		if (is_ret)
		{
			StartCoroutine(skipCoroutine());
		}
		return is_ret;
	}

	private IEnumerator skipCoroutine()
	{
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0015");
		is_push_ = true;
		yield return null;
	}
}
