/*
 * Fades a highlight texture in while the button is pressed and out otherwise.
 */
using UnityEngine;
using Common.UI;

public class MemberButton : MenuScrollButtonMessage {

    [SerializeField]
    UITexture sprite;
    bool isPushed;
    [SerializeField]
    float AlphaSpeed = 0.2f;
    [SerializeField]
    float MaxAlpha = 0.5f;

    public override void Update()
    {
        base.Update();
        if(is_pressed_ || isPushed)
        {
            if(sprite.alpha < MaxAlpha)
                sprite.alpha += (1 / AlphaSpeed) * Time.deltaTime;
        }
        else
        {
            if(sprite.alpha > 0)
                sprite.alpha -= (1 / AlphaSpeed) * Time.deltaTime;
        }
    }
    public override bool push()
    {
        return base.push();
    }
}
