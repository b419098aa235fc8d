/*
 * Draws an HP bar as two stacked sprites whose widths follow hit points. A change in HP jumps one
 * sprite straight to the new width, and VolumAnimation tweens the other from the old value to the
 * new one. HpInitialization must run first, because it measures the usable width that every later
 * width calculation depends on.
 */
using UnityEngine;


namespace Battle.UI {
	public class HpControl : MonoBehaviour {
		[SerializeField]
		private VolumAnimation volumAnimation;
		
		public float   m_HPMax;
		protected float currentHPRatio;
		protected float currentHP;
		[SerializeField]
		public UISprite	sprite_HP;
		[SerializeField]
		public UISprite	sprite_Ef;

		float hp_sprite_max;	//gauge sprite max

		int min_size = 8;
		public Color damegeColor = new Color(1, 0.2f, 0.1f);
		public Color recoverColor = new Color(0, 1, 0.15f);

		public bool is_end {
			get { return volumAnimation.isEnd(); }
		}

		public void HpInitialization ( int max, int current ) {

			// The usable length excludes min_size, so a gauge at zero HP still keeps min_size
			// pixels of width.
			hp_sprite_max = sprite_HP.width - min_size;	//gauge_sprite size

			m_HPMax = max;
			currentHP = current;
			currentHPRatio = GetHpRatio( current );
			SetHPGauge( current );
			SetEffectGauge( current );
		}

		public void SetHP( float hitPoint ) {
			// Damage: the main bar drops at once and the effect bar, in the damage colour, is
			// tweened down from the old HP to the new HP. If the width does not change, neither
			// branch runs and nothing animates.
			if( currentHPRatio > GetHpRatio(hitPoint) ) {
				SetHPGauge( hitPoint );
				GaugeUp(false);
				volumAnimation.param_start_ = currentHP;
				volumAnimation.param_end_ = hitPoint;
				volumAnimation.OnTween = SetEffectGauge;
				volumAnimation.play();
			} else if ( currentHPRatio < GetHpRatio( hitPoint ) ) {
				// Recovery: the effect bar jumps up in the recovery colour and the main bar is
				// tweened up to meet it.
				SetEffectGauge( hitPoint );
				GaugeUp(true);
				volumAnimation.param_start_ = currentHP;
				volumAnimation.param_end_ = hitPoint;
				volumAnimation.OnTween = SetHPGauge;
				volumAnimation.play();
			}
			currentHP = hitPoint;
			currentHPRatio = GetHpRatio( currentHP );
		}


		void GaugeUp(bool up){
			if (up == false){
				sprite_Ef.color = damegeColor;
			}else{
				sprite_Ef.color = recoverColor;
			}
		}

		void SetHPGauge( float val ) {
			sprite_HP.width = (int)GetHpRatio( val );
		}

		void SetEffectGauge( float val ) {
			sprite_Ef.width = (int)GetHpRatio( val );
		}


		/// <summary>
		/// Maps HP to a width in pixels, with values above the maximum clamped to it. For example,
		/// a 108 px sprite gives hp_sprite_max 100, and with max 200 and 50 HP the width is 8 + 100
		/// * 0.25 = 33.
		/// </summary>
		float GetHpRatio ( float var ) {
			if( var > m_HPMax ) {
				var = m_HPMax;
			}
			return min_size + hp_sprite_max * ( var / m_HPMax );
		}
	}
}
