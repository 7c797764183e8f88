/*
 * Wraps a round menu button made of a base frame with an icon on top, and pops it in with a scale
 * tween. setState lays an off overlay over the button or removes it, and offImageId records
 * whether one is present.
 */
using UnityEngine;

public class SmallRoundButton
{
    public MenuButton m_button;
    private int offImageId;

    public SmallRoundButton(Vector2 pos, float scale, SpriteFrame buttonIcon, SpriteFrame buttonBase, FEntityEngine entityEngine, FSpriteEngine spriteEngine)
    {        
        this.m_button = new MenuButton(FrameData.get(buttonBase), pos, scale, entityEngine, spriteEngine, FAlign.CENTER, FAlign.CENTER, false);
        int iconSpriteId = this.m_button.addImage(FrameData.get(buttonIcon), new Vector2(-2f, 4f));
        this.m_button.m_spriteEngine.setSpriteOrder(iconSpriteId, 150);
        this.m_button.setOrder(100);
        this.m_button.scaleTouchAreaBy(1.3f);
        this.m_button.m_entityEngine.setEntityVisualScale(this.m_button.m_entityId, 0f);
        // Visual scale starts at 0 and eases out to 1 over 0.125, after a 0.1 delay.
        this.m_button.m_entityEngine.addEntityTween(this.m_button.m_entityId, TweenProperty.scale, TweenStyle.ease_out_back, new Vector2(0f, 0f), new Vector2(1f, 0f), 0.125f, 0.1f);
        this.offImageId = -1;
    }

    public void setState(bool on)
    {
        if (!on){
            // Repeated off calls add the overlay only once; -1 means no overlay is shown.
            if (this.offImageId < 0){
                this.offImageId = this.m_button.addImage(FrameData.get(SpriteFrame.BUTTON_ICON_OFF_OVERLAY), new Vector2(0f, 5f * Main.m_globalSizeScale));
                this.m_button.m_spriteEngine.setSpriteOrder(this.offImageId, 200);
            }
        }
        else if (this.offImageId >= 0){
            this.m_button.m_spriteEngine.removeSprite(this.offImageId);
            this.offImageId = -1;
        }
    }

    public void destroy()
    {
        this.m_button.destroy();
    }
}
