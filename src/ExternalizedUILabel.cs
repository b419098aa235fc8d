/*
 * UILabel whose font, colors and style come from its param objects, applied once on the first
 * enable during play. Outside that application, color and effect color setters multiply the
 * incoming value by the first IFontColor's colors. The unmultiplied value stays readable through
 * multiply_color and multiply_effect_color.
 */
using UnityEngine;
using System.Collections.Generic;

using UIParameter;

    public class ExternalizedUILabel : UILabel {
		public List< LabelParamObjectType > param_objects_ = new List< LabelParamObjectType >();

		/// <summary>
		/// Set on the first OnEnable even when not playing, so later enables never apply the
		/// parameters.
		/// </summary>
		bool is_start_reflected_ended = false;

		bool reflecting_ = false;
		
		Color override_color_;
		public Color multiply_color {
			get {
				return override_color_;
			}
		}

		Color override_effect_color_;
		public Color multiply_effect_color {
			get {
				return override_effect_color_;
			}
		}

		protected override void Awake() {
			base.Awake();
			// The serialized colors become the starting multipliers.
			override_color_ = base.color;
			override_effect_color_ = base.effectColor;
		}

		protected override void OnEnable() {
			base.OnEnable();

			if( !is_start_reflected_ended ) {
				if( Application.isPlaying ) {
					ReflectParam();
				}
				is_start_reflected_ended = true;
			}
		}

		public void ReflectParam() {
			// Blanks the serialized font settings to transparent and None before the params run,
			// but only when there are params. Anything they leave unset stays cleared.
			if( param_objects_.Count > 0 ) {
				// Clear serialization
				ClearSerialization( this );
			}

			// While this flag is set, the color setters pass values straight through unmultiplied.
			reflecting_ = true;

			foreach( var param in param_objects_ ) {
				param.ReflectParam( this );
			}

			reflecting_ = false;
		}
		
		private void ClearSerialization( ExternalizedUILabel target ) {
			target.bitmapFont = null;
			target.fontSize = 1;
			Color transparent = new Color( 0, 0, 0, 0 );
			target.color = transparent;
			target.effectColor = transparent;
			target.effectStyle = Effect.None;
			target.effectDistance = Vector2.zero;
			target.fontStyle = FontStyle.Normal; 
		}

		public override Color color {
			get {
				return base.color;
			}
			set {
				// Stores the raw value even when base gets a product: main_color red times white
				// gives red. When no param is an IFontColor, base.color is left unchanged.
				override_color_ = value;

				if( reflecting_ ) {
					base.color = value;
					return;
				}
				
				if( param_objects_.Count == 0 ) {
					base.color = value;
					return;
				}

				foreach( var param in param_objects_ ) {
					IFontColor font_color = param as IFontColor;
					if( font_color == null ) {
						continue;
					}

					base.color = font_color.main_color * value;
					break;
				}
			}
		}

		public override Color effectColor {
			get {
				return base.effectColor;
			}
			set {
				// Same rule as color, using each param's effect_color.
				override_effect_color_ = value;

				if( reflecting_ ) {
					base.effectColor = value;
					return;
				}

				if( param_objects_.Count == 0 ) {
					base.effectColor = value;
					return;
				}
				
				foreach( var param in param_objects_ ) {
					IFontColor font_color = param as IFontColor;
					if( font_color == null ) {
						continue;
					}
					
					base.effectColor = font_color.effect_color * value;
					break;
				}
			}
		}
	}
