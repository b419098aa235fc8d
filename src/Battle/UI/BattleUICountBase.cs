/*
 * Shows a number or a short string as a row of per-character labels placed over a 3D target. Init
 * binds the damage base and hooks one tween to damageLabelColorUpdate. damageLabelUpdate turns
 * tween progress into a counted value, and both damageListUpdate overloads spread a value over
 * label_list_ with the lowest place or the last character at index 0. LateUpdate follows
 * targetTransform while it is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System;

namespace Battle.UI
{
	public class BattleUICountBase : UINumberBase  {
	
		[SerializeField]
		protected bool string_flag;
		
		[SerializeField]
		protected VolumAnimation colorAnim;
		[SerializeField]
		protected VolumAnimation missColorAnim;
		
		[SerializeField]
		protected Transform adjustTransform;
		
		protected Transform targetTransform;
		protected Transform thisTransform;
		
		protected BattleDamageBase damase_base_;
		
		protected int enddamage;
		protected int startdamage;

		protected Color[] startColor = new Color[2];
		protected Color[] endColor = new Color[2];

		protected List<int> damage_list_ = new List<int>();

		protected List<int> over_kill_list_ = new List<int>();

		protected List<string> miss_list_ = new List<string>();
		
		protected List<BattlUIActionLabel> label_list_ = new List<BattlUIActionLabel>();

		protected Vector3 position_offset = Vector3.zero;
		
		protected Vector3 add_pos_offset = Vector3.zero;

        public virtual void Init(BattleDamageBase damage_base)
        {
            // Only the first call takes effect: later calls keep the first damage base and do not
            // subscribe the color handler a second time.
            if (damase_base_ == null)
            {
                thisTransform = transform;
                damase_base_ = damage_base;

                if (!string_flag)
                {
                    colorAnim.OnTween += damageLabelColorUpdate;
                }
                else
                {
                    missColorAnim.OnTween += damageLabelColorUpdate;
                }
            }
        }
		
		protected void damageLabelColorUpdate(float value)
		{
			// Linear blend by tween progress: value 0.5 gives the average of the start and end
			// colors, and value 1 gives the end color exactly.
			Color color=startColor[0]*(1-value)+endColor[0]*value;
			Color color2 = startColor[1] * (1 - value) + endColor[1] * value;
			
			for(int i=0;label_list_.Count>i;i++)
			{
				label_list_[i].setColor(color,color2);
			}
		}

		protected void damageLabelUpdate(float value)
		{
			// Example: startdamage 100, enddamage 200 and value 0.25 give 100*0.75 + 200*0.25 =
			// 125, and FloorToInt drops any fraction.
			int damage =Mathf.FloorToInt( startdamage*(1-value)+enddamage*value);
			damageListUpdate (damage);
		}
		
		protected void damageListUpdate(int damage)
		{
			damage_list_.Clear();
			
			// Each pass uses place value 10^i (1, 10, 100, ...), so damage_list_[0] comes from the
			// lowest place. label_list_ needs at least as many entries as there are passes.
			for(int i=0;GetDigit(damage,10)>i;i++)
			{
				damage_list_.Add(GetDigitNumber(damage, (int)Mathf.Pow(10, i)));
			}
			
			for(int i=0;label_list_.Count>i;i++)
			{
				label_list_[i].setColor(Color.white,Color.white);
				label_list_[i].Num=-1;
			}
			
			
			if(damage_list_.Count>0)
			{
				for(int i=0;damage_list_.Count>i;i++)
				{	
					
					
					label_list_[i].Num=(damage_list_[i]);
					
				}
			}			
		}
		
		protected void damageListUpdate(string string_render)
		{
			miss_list_.Clear();
			
			char[] chars = string_render.ToCharArray();
			// The characters are reversed so that label 0 holds the last one, matching the numeric
			// overload: "ab" gives label 0 "b" and label 1 "a".
			Array.Reverse(chars);
			for(int i=0;chars.Length>i;i++)
			{
				miss_list_.Add(chars[i].ToString());
			}
			
			for(int i=0;label_list_.Count>i;i++)
			{
				label_list_[i].SetScale(1, 1);
				label_list_[i].setColor(Color.white,Color.white);
				label_list_[i].Num=-1;
			}
			
			
			if(miss_list_.Count>0)
			{
				for(int i=0;miss_list_.Count>i;i++)
				{

					label_list_[i].String=(miss_list_[i]);

				}
			}			
		}
		
		
		
		void LateUpdate()
		{
			if(targetTransform != null)
			{
				ChaseTarget();
			}
		}
		void ChaseTarget()
		{	
			if(damase_base_.maya_camera.mayacamera.transform.InverseTransformPoint(targetTransform.position).z < 0)
			{
				adjustTransform.gameObject.SetActive(false);
			}
			else
			{
				adjustTransform.gameObject.SetActive(true);
			}

			Vector3 extendedPosition = damase_base_.maya_camera.mayacamera.WorldToScreenPoint(targetTransform.position);
			extendedPosition = damase_base_.ui_camera.ScreenToWorldPoint(extendedPosition + add_pos_offset);
			extendedPosition.z = 2.5f;
			// position_offset is divided by the screen width, so (50,0,0) on a 1000-pixel-wide
			// screen moves the label by 0.05 world units.
			thisTransform.position = extendedPosition + position_offset / Screen.width;
		}

	}
}
