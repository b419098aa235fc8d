/*
 * Wraps one UILabel used as a single animated glyph, exposing its text as an int or a string and
 * driving the move, alpha and scale animations together. Callers set position and scale, then
 * reset and play. is_end reports completion from the move and alpha animations only. Awake falls
 * back to the object's own transform when no transform is assigned, and cachedTransform returns
 * that.
 */
using UnityEngine;

namespace Battle
{
    namespace UI
    {
        public class BattlUIActionLabel : MonoBehaviour
        {
            [SerializeField]
            Transform current_trs;
            [SerializeField]
            UILabel Label_;
            [SerializeField]
            MoveAnimation move_anime_;
            [SerializeField]
            AlphaAnimation alpha_anime_;
            [SerializeField]
            ScaleAnimation scale_anime_;


            public int Num
            {
                get
                {
                    // Empty text reads as -1, matching the setter that clears the label for
                    // negatives, so writing -5 reads back as -1.
                    if (Label_.text != string.Empty)
                        return Utility.intParse(Label_.text);
                    else
                        return -1;
                }

                set
                {
                    if (value < 0)
                    {
                        Label_.text = string.Empty;
                    }
                    else
                    {
                        Label_.text = value.ToString();
                    }
                }
            }

            public string String
            {
                set
                {
                    Label_.text = value;
                }
            }

            public string Text
            {
                get
                {
                    return Label_.text;
                }

                set
                {
                    Label_.text = value;
                }
            }

            public int FontSize
            {
                get
                {
                    return Label_.fontSize;
                }

                set
                {
                    Label_.fontSize = value;
                }
            }

            public void Init()
            {
            }

            public bool is_end
            {
                get
                {
                    bool end_flag = true;
                    // The scale animation is not consulted; the result is true once both the move
                    // and the alpha animations report an end.
                    return (move_anime_.isEnd() && alpha_anime_.isEnd() == end_flag);
                }
            }

            public void setColor(Color top, Color bottm)
            {
                var color = top;
                Label_.gradientTop = color;
                color = bottm;
                Label_.gradientBottom = color;
            }

            public void SetScale(float start_scale, float end_scale)
            {
                scale_anime_.paramStart = start_scale;
                scale_anime_.paramEnd = end_scale;
            }

            public void BasePositionReset()
            {
                // BattlUIDamageLabel calls this right after setting localPosition, before reset
                // and play.
                move_anime_.BasePositionReset();
            }

            public void reset()
            {
                move_anime_.reset();
                alpha_anime_.reset();
                scale_anime_.reset();
            }

            public void play()
            {
                move_anime_.play();
                alpha_anime_.play();
                scale_anime_.play();
            }

            void Awake()
            {
                // An inspector-assigned transform wins; only a missing one falls back to this
                // object.
                if (current_trs == null)
                {
                    current_trs = transform;
                }
            }

            public Transform cachedTransform
            {
                get
                {
                    return current_trs;
                }
            }
        }
    }
}
