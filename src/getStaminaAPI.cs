/*
 * Reads the stamina and arena point state from the response and derives, for each, the time until
 * the next point recovers, measured against the user's last login. Entry 0 of stamina_list feeds
 * the stamina fields and entry 1 feeds the arena fields, both through the same rule. All fields
 * are set before base.Success runs.
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

using WebClient;
using WebClient.API.user;

public class getStaminaAPI : MenuAPIBase<getStaminaResponse,WebClient.API.user.getStaminaAPI>
{
	public getStaminaAPI() : base ()
	{
	}

	// API送信
	public void Request()
	{
		Initialize();
		API_.Request(session_id);
	}
	protected override void Success(getStaminaResponse res)
	{
		UserParam user_param = GameSystem.instance.data_system.user_param;
		MenuSystem menu_system = GameSystem.instance.data_system.menu_system;

		// スタミナ
		menu_system.stamina = res.stamina_list[0].current;
		menu_system.max_stamina = res.stamina_list[0].max;
		menu_system.stamina_last_recover = res.stamina_list[0].last_recover;
		menu_system.stamina_recover_time = res.stamina_list[0].revocer_interval;

		// An interval of zero or less skips the modulo, which would throw on zero, and instead
		// sets the time to 0 and logs a warning.
		if(menu_system.stamina_recover_time > 0)
		{
			if (menu_system.max_stamina <= menu_system.stamina)
			{
				// When stamina is full, the timer shows one whole interval rather than a partial
				// one.
				menu_system.stamina_time = menu_system.stamina_recover_time;
			}
			else
			{
				int recovery_time = menu_system.stamina_recover_time ;	// 回復時間
				// This is the time elapsed since the last recovery. For example, last_login 1000
				// and last_recover 900 give 100, so with interval 300 the result below is 200.
				int subtract_time = user_param.last_login - menu_system.stamina_last_recover;	// 経過時間
				// Seconds left to the next point, e.g. interval 300 with 420 elapsed gives 180;
				// the interval is added back because C# keeps the dividend's sign.
				menu_system.stamina_time = ((recovery_time - subtract_time) % recovery_time + recovery_time) % recovery_time;
			}		
		}
		else
		{
			menu_system.stamina_time = 0.0f;
			UnityEngine.Debug.LogWarning("stamina_recover_time is zero");
		}

		// マジック
		menu_system.arena_point = res.stamina_list[1].current;
		menu_system.max_arena_point = res.stamina_list[1].max;
		menu_system.arena_last_recover = res.stamina_list[1].last_recover;
		menu_system.arena_point_recover_time = res.stamina_list[1].revocer_interval;

		// Arena points use the same zero-interval guard and full-value rule as stamina.
		if(menu_system.arena_point_recover_time > 0)
		{
			if (menu_system.max_arena_point <= menu_system.arena_point)
			{
				menu_system.arena_point_time = menu_system.arena_point_recover_time;
			}
			else
			{
				int recovery_time = menu_system.arena_point_recover_time ;	// 回復時間
				int subtract_time = user_param.last_login - menu_system.arena_last_recover;	// 経過時間
				// Same rule as stamina, staying non-negative once more than one interval
				// has passed.
				menu_system.arena_point_time = ((recovery_time - subtract_time) % recovery_time + recovery_time) % recovery_time;
			}	
		}
		else
		{
			menu_system.arena_point_time = 0f;
			UnityEngine.Debug.LogWarning("arena_point_recover_time is zero");
		}

		base.Success(res);
	}
}
