/*
 * Draggable horizontal slider made of a dark bar, a knob and a label showing name, value and
 * maximum. Touch events only record which finger holds the slider. Each update maps that finger's
 * screen x to a new value, then places the knob and rewrites the label from the value. A static
 * flag shared by all sliders lets only one be grabbed at a time.
 */
using UnityEngine;
    
    public class Slider : UiEntityBase
{
        private FSpriteEngine m_spriteEngine;
        private FFontEngine m_fontEngine;
        private int m_nuppiSpriteId;
        private float m_sliderValue;
        private float m_maxVal;
        private float m_minVal;
        private Vector2 m_dimensions;
        private Vector2 m_position;
        private float m_nuppiWidth;
        private int m_sliderTitleId;
        private bool m_showDecimals;
        private string m_name;
        private bool dragging;
        private int fingerId;

        public Slider(string name, Vector2 pos, Vector2 dimensions, float minVal, float maxVal, float initialValue, bool showDecimals, FEntityEngine entityEngine, FSpriteEngine spriteEngine, FFontEngine fontEngine)
        {
            m_spriteEngine = spriteEngine;
            m_entityEngine = entityEngine;
            m_fontEngine = fontEngine;
            m_sliderValue = initialValue;
            m_minVal = minVal;
            m_maxVal = maxVal;
            m_position = pos;
            m_dimensions = dimensions;
            m_name = name;
            m_showDecimals = showDecimals;
            this.dragging = false;
            this.m_entityId = this.m_entityEngine.addEntity(EntityType.UiElement, pos);
            if (this.m_entityId >= 0){
                // Background bar filling the given dimensions, dark grey at 0.8 alpha.
                int bgSpriteId = this.m_entityEngine.createEntitySprite(this.m_entityId, this.m_spriteEngine, Vector2.zero, FrameData.get(SpriteFrame.GAME_CRAP));
                if (bgSpriteId >= 0){
                    this.m_spriteEngine.setSpriteDimensions(bgSpriteId, dimensions.x, dimensions.y);
                    this.m_spriteEngine.setSpriteColor(bgSpriteId, new Color(0.15f, 0.15f, 0.15f, 0.8f), true);
                }
                this.m_entityEngine.setEntityTouchRect(this.m_entityId, dimensions, true);
                this.m_entityEngine.initEntityLogic(this.m_entityId, this);
                this.m_nuppiSpriteId = this.m_entityEngine.createEntitySprite(this.m_entityId, this.m_spriteEngine, Vector2.zero, FrameData.get(SpriteFrame.GAME_CRAP));
                if (this.m_nuppiSpriteId >= 0){
                    // The knob is a tenth of the slider width and 70% of its height, for example
                    // 20 by 28 on a 200 by 40 slider.
                    this.m_nuppiWidth = dimensions.x * 0.1f;
                    this.m_spriteEngine.setSpriteDimensions(this.m_nuppiSpriteId, this.m_nuppiWidth, dimensions.y * 0.7f);
                    this.m_spriteEngine.setSpriteColor(this.m_nuppiSpriteId, new Color(0.2f, 0.25f, 0.3f), true);
                    this.m_spriteEngine.setSpriteOrder(this.m_nuppiSpriteId, 100, false);
                }
            }
            // Created empty; update writes the text on every call.
            this.m_sliderTitleId = this.m_fontEngine.createString(string.Empty, pos, 0.5f, FAlign.CENTER, FAlign.CENTER);
            this.m_entityEngine.addEntitySprite(this.m_entityId, this.m_sliderTitleId, this.m_fontEngine.m_spriteEngine, true);
            this.m_fontEngine.setStringColor(this.m_sliderTitleId, new Color(0.5f, 0.5f, 0.5f));
        }

        public float readValue()
        {
            return this.m_sliderValue;
        }

        public void setPosition(Vector2 pos)
        {
            this.m_entityEngine.setEntityPosition(this.m_entityId, pos);
            // Stores the position read back from the entity engine, since update converts this
            // stored position to screen space while dragging.
            this.m_position = this.m_entityEngine.m_entities[this.m_entityId].position;
        }
        
        public override void update()
        {
            float positionBetween = ToolBox.getPositionBetween(this.m_sliderValue, this.m_minVal, this.m_maxVal);
            // Knob travel stays 0.8 knob widths from each end. For width 200 the knob is 20, so x
            // runs from -84 to 84, and a value halfway between min and max lands at 0.
            float minX = -(this.m_dimensions.x * 0.5f) + (this.m_nuppiWidth * 0.8f);
            float maxX = (this.m_dimensions.x * 0.5f) - (this.m_nuppiWidth * 0.8f);
            float range = maxX - minX;
            var pos = new Vector2(minX + (range * positionBetween), 0f);
            m_spriteEngine.setSpritePosition(this.m_nuppiSpriteId, pos, true);
            string valueText = string.Empty;
            if (this.m_showDecimals){
                valueText = string.Format("{0:0.000}", this.m_sliderValue);
            }
            else{
                // The int cast truncates toward zero, so 2.9 shows as 2 and -2.9 as -2.
                valueText = ((int) this.m_sliderValue).ToString();
            }
            // Passing the label id rewrites that same string instead of creating a new one.
            this.m_fontEngine.createString(this.m_sliderTitleId, this.m_name + ": " + valueText + "/" + this.m_maxVal, 0.4f * Main.m_globalSizeScale, FAlign.CENTER, FAlign.CENTER);
            if (this.dragging && (this.fingerId >= 0)){
                int touchIdWithFingerId = FTouchManager.getTouchIdWithFingerId(this.fingerId);
                if (touchIdWithFingerId >= 0){
                    // The finger's offset in screen pixels from the slider centre is mapped over
                    // plus or minus 40% of the slider width to a fraction. That fraction is then
                    // scaled from min to max.
                    Vector3 screenPos = Main.m_uiCam.WorldToScreenPoint(m_position);
                    float touchOffsetX = FTouchManager.m_touches[touchIdWithFingerId].position.x - screenPos.x;
                    float touchPosition = ToolBox.getPositionBetween(touchOffsetX, -this.m_dimensions.x * 0.4f, this.m_dimensions.x * 0.4f);
                    this.m_sliderValue = this.m_minVal + ((this.m_maxVal - this.m_minVal) * touchPosition);
                    // Raised on every update while the tracked finger is down, even if the value
                    // did not change.
                    Main.anySliderValueChanged = true;
                }
            }
        }

        public override void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
        {
            if (touchStartedFromInside){
                switch (eventType){
                    case TouchEventType.press:
                        // The shared flag stops a second slider from taking a press while one is
                        // held.
                        if (!anySliderDown){
                            this.fingerId = FTouchManager.m_touches[touchId].fingerId;
                            this.dragging = true;
                            anySliderDown = true;
                        }
                        break;

                    case TouchEventType.release:
                    case TouchEventType.releaseOutside:
                        // Any release of a touch that began inside ends the drag and frees the
                        // shared flag.
                        this.fingerId = -1;
                        this.dragging = false;
                        anySliderDown = false;
                        break;
                }
            }
        }

        public override void destroy()
        {
            this.m_entityEngine.removeEntity(this.m_entityId);
        }

        public static bool anySliderDown;
}     
