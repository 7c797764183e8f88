/*
 * Creates a bubble holding a coin group. When the flying rabbid comes within about 71 units during
 * the game state, the bubble releases m_amount free coins flying out from its position and removes
 * itself. Each Coin gets no planet, so it moves by its own damped velocity and can only be
 * collected once it has slowed.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class CoinBubble : IEntityLogic
{
	public int m_entityId;
	private GameScene m_scene;
	private FEntityEngine m_entityEngine;
	private FSpriteEngine m_spriteEngine;
	private int m_amount;
	
	public CoinBubble(Vector2 pos, int amount)
	{
		m_scene = Main.m_gameScene;
		m_entityEngine = Main.m_gameScene.m_gameEntityEngine;
		m_spriteEngine = Main.m_gameScene.m_gameSpriteEngine;
		
		m_amount = amount;
		
		m_entityId = m_entityEngine.addEntity(EntityType.GenericGameItem, pos);
		if(m_entityId >= 0)
		{
			int outlineSprite = m_entityEngine.createEntitySprite(m_entityId,m_spriteEngine,new Vector2(0f,0f), FrameData.get(SpriteFrame.BUBBLE));
			m_spriteEngine.setSpriteScale(outlineSprite,1f);
			m_spriteEngine.setSpriteOrder(outlineSprite,100,true);
			
			int mySprite = m_entityEngine.createEntitySprite(m_entityId,m_spriteEngine,new Vector2(0f,0f), FrameData.get(SpriteFrame.COIN_GROUP));
			m_spriteEngine.setSpriteScale(mySprite,0.8f);
			// Order 80, against the outline's 100, layers the coin group relative to the bubble.
			m_spriteEngine.setSpriteOrder(mySprite,80,true);
			
			m_entityEngine.initEntityLogic(m_entityId,this);
		
			m_entityEngine.setEntityOrder(m_entityId,100f);
		}
	}
	
	public void init()
	{
	}
	
	public void update()
	{	
		checkCollect();
	}
	
	public void checkCollect()
	{
		
		if(m_scene.m_stateMachine.getCurrentState() == m_scene.state_game)
		{
			Vector2 d = m_entityEngine.m_entities[m_scene.m_flyingRabbid.m_bodyEntId].position - m_entityEngine.m_entities[m_entityId].position;
				
			float distance = d.sqrMagnitude;
			if(distance<5000f)
			{
				for(int i=0;i<m_amount;i++)
				{
					// The integer Range gives whole degrees from 0 to 359. Each coin gets a random
					// direction and a length between 0.1 and 1.
					float ang = UnityEngine.Random.Range(0,360);
					Vector2 r = new Vector2( Mathf.Sin(ang*ToolBox.DEG_TO_RAD), Mathf.Cos(ang*ToolBox.DEG_TO_RAD))*UnityEngine.Random.Range(0.1f,1f);
					
					Coin coin = new Coin(m_entityEngine.getEntityPosition(m_entityId),null);
					// Gives speeds of 3 to 30, which Coin damps by 10% per update.
					coin.setVelocity(r * 30f);
					
				}
				// The bubble is removed right after spawning, so the burst happens only once.
				destroy();
			}
		}
	}
	
	public void destroy()
	{
		m_entityEngine.removeEntity(m_entityId);
	}
	
	public void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId)
	{
	}
}
