/*
 * Builds a paint splat: seven coloured blobs spread across a rectangle, each popping in through
 * scale tweens, with zero to two small drops around it and, with a 60% chance, a drip below it.
 * The constructor creates all sprites on one entity and then scales that entity as a whole. After
 * that, each update call lengthens every live drip by one step until it reaches its length.
 */
using System;
using UnityEngine;

public class PaintSplotFX : UiEntityBase{
    
    private  GameScene m_scene;
    public FSpriteEngine m_spriteEngine;
    private Vector2 m_pos;
    private float m_scale;
    /// <summary>
    /// Countdown in update calls. The constructor sets it to -1, which leaves it idle; only a
    /// positive value counts down, and reaching 0 calls destroy.
    /// </summary>
    private int m_destroyTime;

    private int m_splotCount;
    /// <summary>
    /// One drip slot per blob, indexed by blob number, so a blob has at most one drip;
    /// updateSplotDrips acts only on slots whose alive flag is set.
    /// </summary>
    private SplotDrip[] m_splotDripArray;
    private FFrame m_splotDripTileFrame;
    private FFrame m_splotDripEndFrame;

    private Color m_splatColor;

    public PaintSplotFX(Vector2 pos, Vector2 dimensions, float scale, Color color, FEntityEngine entityEngine, FSpriteEngine spriteEngine){

        m_splotCount = 7;

        Vector2 dripHeightRange = new Vector2(0.8f, 1f);

        m_splotDripArray = new SplotDrip[m_splotCount];
        m_splotDripTileFrame = FrameData.get(SpriteFrame.PAINT_TILE);
        m_splotDripEndFrame = FrameData.get(SpriteFrame.PAINT_END);
        m_splatColor = color;

        m_scene = Main.m_gameScene;
        m_spriteEngine = spriteEngine;
        m_entityEngine = entityEngine;
        m_scale = scale;
        m_destroyTime = -1;
        m_pos = pos;

        // A negative id means the entity could not be added, and the constructor then builds
        // nothing.
        m_entityId = m_scene.m_uiEntityEngine.addEntity(EntityType.UiElement, m_pos);
        if( m_entityId >= 0 ){

            m_entityEngine.initEntityLogic(m_entityId, this);


            // Splits the width into seven slots so blobs do not bunch up; with width 700, xStep is
            // 100 and blob 0 lands in [-350,-250], blob 6 in [250,350].
            float xStep = dimensions.x / m_splotCount;
            Vector2 xRandRange = new Vector2(-dimensions.x*0.5f, -dimensions.x*0.5f+xStep);
            for( int i=0; i<m_splotCount; ++i ){

                float xPos = UnityEngine.Random.Range(xRandRange.x, xRandRange.y);
                Vector2 splotPos = new Vector2(xPos, UnityEngine.Random.Range(-dimensions.y*0.5f, dimensions.y*0.5f));
                // Range(0,0) on ints always returns 0, so every blob uses the PAINT_SPLOT_1 frame.
                int spriteId = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, splotPos, FrameData.get(SpriteFrame.PAINT_SPLOT_1+UnityEngine.Random.Range(0,0)));
                
                // Size factor in [0.8,1] shared by the blob's scale tweens and by the distance and
                // size of its drops.
                float heightScale = UnityEngine.Random.Range(dripHeightRange.x, dripHeightRange.y);
                m_spriteEngine.setSpriteScale(spriteId, 0f);
                m_spriteEngine.setSpriteColor(spriteId, m_splatColor);
                
                // Integer Range excludes its upper bound, so each blob gets 0, 1 or 2 drops.
                int subDropCount = UnityEngine.Random.Range(0,3);
                for( int j=0; j<subDropCount; ++j ){
                    
                    Vector2 subPos = splotPos;
                    float subAngle = UnityEngine.Random.Range(0,360)*Mathf.Deg2Rad;
                    // Places each drop in a random direction, 60 to 109 units times heightScale
                    // from the blob; for example, 80 units at heightScale 0.9 gives 72.
                    subPos += new Vector2(Mathf.Sin(subAngle), Mathf.Cos(subAngle)) * UnityEngine.Random.Range(60,110) * heightScale;

                    int subSpriteId = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, subPos, FrameData.get(SpriteFrame.PAINT_SMALL_DROP)); 
                    m_spriteEngine.setSpriteScale (subSpriteId, heightScale*UnityEngine.Random.Range(0.5f,1f));
                    m_spriteEngine.setSpriteColor (subSpriteId, m_splatColor);
                }

                // Draws 0..59 out of 0..99 pass, a 60% chance. The drip starts 20 units below the
                // blob and -40..39 units across, both times scale, and grows to 50..99 units.
                if( UnityEngine.Random.Range(0,100) < 60 ){
                    createSplotDrip(i, splotPos + new Vector2(UnityEngine.Random.Range(-40,40), -20f)*scale, UnityEngine.Random.Range(50,100), m_entityId);
                }

                // The first tween shrinks the blob from 5x heightScale to heightScale in 0.06. The
                // second, delayed 0.1, swells it to 1.2x over 1.
                m_spriteEngine.addTweenToSprite(spriteId, TweenProperty.scale, TweenStyle.in_quad, new Vector2(heightScale*5f, 0f), new Vector2(heightScale, 0f), 0.06f, 0f);
                m_spriteEngine.addTweenToSprite(spriteId, TweenProperty.scale, TweenStyle.out_quad, new Vector2(heightScale, 0f), new Vector2(heightScale*1.2f, 0f), 1f, 0.1f);	

                xRandRange.x += xStep;
                xRandRange.y += xStep;
            }

            m_entityEngine.setEntityPhysicalScale(m_entityId, m_scale*Main.m_globalSizeScale);
        }
    }

    private void createSplotDrip(int id, Vector2 pos, float maxHeight, int entityId){

        m_splotDripArray[id].alive = true;
        m_splotDripArray[id].curHeight = 0f;
        m_splotDripArray[id].maxHeight = maxHeight;
        m_splotDripArray[id].pos = pos;
        // Speed is the height added on each update, so a drip of 60 at speed 0.5 takes 120 updates
        // to finish.
        m_splotDripArray[id].speed = UnityEngine.Random.Range(0.3f, 0.8f);
        m_splotDripArray[id].wScale = UnityEngine.Random.Range(0.3f, 0.8f);

        m_splotDripArray[id].tileSpriteId = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, pos, m_splotDripTileFrame);
        m_spriteEngine.setSpriteColor(m_splotDripArray[id].tileSpriteId, m_splatColor);
        m_spriteEngine.setSpriteDimensions(m_splotDripArray[id].tileSpriteId, m_splotDripTileFrame.width*m_splotDripArray[id].wScale, m_splotDripTileFrame.height);

        m_splotDripArray[id].endSpriteId = m_entityEngine.createEntitySprite(m_entityId, m_spriteEngine, pos, m_splotDripEndFrame);
        m_spriteEngine.setSpriteColor(m_splotDripArray[id].endSpriteId, m_splatColor);
        m_spriteEngine.setSpriteDimensions(m_splotDripArray[id].endSpriteId, m_splotDripEndFrame.width*m_splotDripArray[id].wScale, m_splotDripEndFrame.height);
        
        // Lays out the tile and end sprites right away, so they are placed before the first
        // update.
        updateSplotDrip(id);
    }

    private void updateSplotDrip(int id){

        // Growth stops once curHeight reaches maxHeight, but the last step can overshoot by up to
        // one speed; for example, 49.8 + 0.5 ends at 50.3 for a max of 50.
        if( m_splotDripArray[id].curHeight < m_splotDripArray[id].maxHeight ){

            m_splotDripArray[id].curHeight += m_splotDripArray[id].speed;

            float tileHeight = m_splotDripArray[id].curHeight;
            // Centring the tile half its height below the origin keeps its top fixed at pos while
            // it lengthens downward; at height 10 it spans pos.y to pos.y-10.
            Vector2 pos = m_splotDripArray[id].pos + new Vector2(0f, -tileHeight*0.5f);

            m_spriteEngine.setSpritePosition(m_splotDripArray[id].tileSpriteId, pos, true);
            m_spriteEngine.setSpriteDimensions(m_splotDripArray[id].tileSpriteId, m_splotDripTileFrame.width*m_splotDripArray[id].wScale, tileHeight);

            // The end cap sits under the tile's bottom edge, lowered a further 45% of its own
            // frame height.
            m_spriteEngine.setSpritePosition(m_splotDripArray[id].endSpriteId, pos + new Vector2(0f, -tileHeight*0.5f-m_splotDripEndFrame.height*0.45f), true);	
        }
    }

    private void updateSplotDrips(){

        for( int i=0; i<m_splotDripArray.Length; ++i ){
            if( m_splotDripArray[i].alive ) updateSplotDrip(i);
        }
    }



    public override void update(){


        updateSplotDrips();

        if( m_destroyTime > 0 ){ 
            m_destroyTime--;
            if( m_destroyTime == 0 ) destroy();
        }

    }

    public override void destroy(){

        m_entityEngine.removeEntity(m_entityId);
    }
}
