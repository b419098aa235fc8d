/*
 * Pops up a damage number or miss text over a target as a row of one-glyph labels taken from a
 * pool of eight prefab instances, tinted and scaled by attribute advantage. Init builds the pool
 * only while damase_base_ is null and hooks the color tween; StartDamage or StartMissDamage lay
 * out one label per digit or character; openCoroutine plays them one after another, holds, fades,
 * hides them and despawns this object to the damage pool. Base-class members such as label_list_,
 * startdamage, enddamage and colorAnim carry state between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Battle
{
    namespace UI
    {
        public class BattlUIDamageLabel : BattleUICountBase
        {
            [SerializeField]
            public float render_damage_time;
            [SerializeField]
            DamageNumberColor color_pallet;
            [SerializeField]
            UIWidget widget;
            [SerializeField]
            BattlUIActionLabel damagelabelPref;
            public int damage_stack;

            /// <summary>
            /// Largest random tilt in degrees, applied either way from upright.
            /// </summary>
            [SerializeField]
            float angle_limit = 60;
            /// <summary>
            /// Delay between successive glyphs starting; displayTime is the hold after the last one
            /// and vanishTime the fade length.
            /// </summary>
            [SerializeField]
            float intervalTime = 0.1f;
            [SerializeField]
            float displayTime = 1.3f;
            [SerializeField]
            float vanishTime = 0.5f;

            List<BattlUIActionLabel> instantiate_label_list_ = new List<BattlUIActionLabel>();
            /// <summary>
            /// Step between columns; each column shifts 20 further along -x.
            /// </summary>
            Vector3 position_base_ = new Vector3(-20.0f, 0.0f, 0.0f);

            public override void Init(BattleDamageBase damage_base)
            {
                if (damase_base_ == null)
                {
                    // The pool holds eight labels, so a number or text must need no more than
                    // eight columns.
                    for (int i = 0; i < 8; i++)
                    {
                        var instantiate_label = Object.Instantiate(damagelabelPref) as BattlUIActionLabel;
                        Transform new_trs = instantiate_label.cachedTransform;
                        new_trs.parent = adjustTransform;
                        new_trs.localScale = Vector3.one;
                        new_trs.gameObject.SetActive(false);

                        instantiate_label_list_.Add(instantiate_label);
                    }

                    // The color tween drives damageLabelUpdate only for numeric labels, not in
                    // string mode.
                    if (string_flag == false)
                        colorAnim.OnTween += damageLabelUpdate;

                    base.Init(damage_base);
                }
            }

            public void StartDamage(BattleDamageBase damage_base, Transform target, int damage, AttributeAdvantage advantage)
            {
                Init(damage_base);

                // The parent tilts by a random angle and the child counter-rotates by 360 minus
                // it, so the row's offset direction varies while the glyphs stay upright, e.g. 30
                // gives 30 and 330 degrees.
                var random = Random.Range(-angle_limit, angle_limit);
                thisTransform.localEulerAngles = new Vector3(0.0f, 0.0f, random);
                adjustTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 360.0f - random);

                targetTransform = target;
                enddamage = damage;

                startColor[0] = color_pallet.NormalDamageColor;
                startColor[1] = color_pallet.NormalDamageColorBottm;
                float scale_start = 1.0f;
                float scale_end = 1.0f;

                widget.alpha = 1.0f;
                // Advantageous grows glyphs from 1 to 2, Disadvantage shrinks from 1.1 to 0.75,
                // Healing stays at 1 and sets position_offset to five steps (-100 on x).
                switch (advantage)
                {
                    case AttributeAdvantage.Advantageous:
                        scale_end = 2.0f;
                        scale_start = 1.0f;
                        endColor[0] = color_pallet.GoodDamageColor;
                        endColor[1] = color_pallet.GoodDamageColorBottm;
                        // Every branch sets startdamage equal to enddamage, so the digit count
                        // below comes from the same value either way.
                        startdamage = enddamage;
                        break;
                    case AttributeAdvantage.Disadvantage:
                        scale_end = 0.75f;
                        scale_start = 1.1f;
                        endColor[0] = color_pallet.BadDamageColor;
                        endColor[1] = color_pallet.BadDamageColorBottm;
                        startdamage = enddamage;
                        break;
                    case AttributeAdvantage.Healing:
                        scale_end = 1.0f;
                        scale_start = 1.0f;
                        endColor[0] = color_pallet.HealingColor;
                        endColor[1] = color_pallet.HealingColorBottm;
                        position_offset = position_base_ * 5;
                        startdamage = enddamage;
                        break;
                    default:
                        scale_end = 1.0f;
                        scale_start = 1.0f;
                        endColor[0] = color_pallet.NormalDamageColor;
                        endColor[1] = color_pallet.NormalDamageColorBottm;
                        startdamage = enddamage;
                        break;
                }

                int columns = 0;
                if (startdamage > enddamage)
                {
                    columns = GetDigit(startdamage);
                }
                else
                {
                    columns = GetDigit(enddamage);
                }

                // If GetDigit yields no columns, nothing is laid out, played or despawned here.
                if (columns <= 0)
                {
                    return;
                }

                label_list_.Clear();
                for (int i = 0; i < columns; i++)
                {
                    var label = instantiate_label_list_[i];
                    // The row starts at +40 and steps by -20 times scale_end; with scale_end 2 the
                    // columns sit at x=40, 0, -40.
                    label.cachedTransform.localPosition = position_base_ * i * scale_end - position_base_ * 2;
                    label.BasePositionReset();
                    instantiate_label_list_[i].reset();
                    label.SetScale(scale_start, scale_end);
                    label.gameObject.SetActive(true);

                    label_list_.Add(label);
                }

                damageListUpdate(startdamage);

                colorAnim.reset();
                colorAnim.play();

                StartCoroutine(openCoroutine(true));
            }

            public void StartMissDamage(BattleDamageBase damage_base, Transform target, string text, float interval)
            {
                Init(damage_base);

                var random = Random.Range(-angle_limit, angle_limit);
                thisTransform.localEulerAngles = new Vector3(0.0f, 0.0f, random);
                adjustTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 360.0f - random);

                targetTransform = target;

                startColor[0] = color_pallet.NormalDamageColor;
                startColor[1] = color_pallet.NormalDamageColorBottm;
                float scale_start = 1.0f;
                float scale_end = 1.0f;

                widget.alpha = 1.0f;
                int columns = text.Length;

                label_list_.Clear();
                for (int i = 0; i < columns; i++)
                {
                    var label = instantiate_label_list_[i];
                    // interval widens the spacing, e.g. 1.5 gives a -30 step per character.
                    label.cachedTransform.localPosition = position_base_ * i * scale_end * interval - position_base_ * 2;
                    label.BasePositionReset();
                    instantiate_label_list_[i].reset();
                    label.SetScale(scale_start, scale_end);
                    label.gameObject.SetActive(true);

                    label_list_.Add(label);
                }

                damageListUpdate(text);

                missColorAnim.reset();
                missColorAnim.play();

                StartCoroutine(openCoroutine(false));
            }

            IEnumerator openCoroutine(bool alpha)
            {
                // The camera wait covers the staggered start, e.g. four entries at 0.1 seconds
                // gives 0.45 seconds.
                damase_base_.maya_camera.WaitStart(intervalTime * damage_list_.Count + 0.05f);

                for (int i = 0; i < label_list_.Count; ++i)
                {
                    label_list_[i].play();
                    yield return new WaitForSeconds(intervalTime);
                }

                yield return new WaitForSeconds(displayTime);

                float time = vanishTime;
                // Alpha follows time over vanishTime clamped to 0..1; miss text passes false and
                // just waits out the same span without fading.
                while (time >= 0)
                {
                    time -= Time.deltaTime;

                    if (alpha)
                    {
                        widget.alpha = Mathf.Clamp(time / vanishTime, 0.0f, 1.0f);
                    }

                    yield return null;
                }

                if (targetTransform != null)
                {
                    // The target object handed to StartDamage is destroyed here.
                    Destroy(targetTransform.gameObject);
                }

                foreach (BattlUIActionLabel label in label_list_)
                {
                    label.gameObject.SetActive(false);
                    damage_stack = 0;
                }

                // Returned to the pool last; after this the object may be reused by another Start
                // call.
                damase_base_.damage_pool.Despawn(thisTransform);
            }
        }
    }
}
