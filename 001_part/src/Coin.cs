/*
 * Implements a single coin that pops in with a scale tween, flashes an animation periodically,
 * drifts to a stop if thrown, and is drawn in and collected by the flying rabbid. Coins tied to a
 * planet only run while that planet's m_curLodLevel is below 3, or once they are already being
 * pulled. Free coins move by a damped velocity and become collectable only when slow.
 * setAutodestroy starts a countdown that switches to a blink animation at 70% and removes the coin
 * at the end. Collection adds an item-adjusted value to the saved and scene totals, refreshes the
 * mission panel, spawns a pickup effect and removes the entity.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Coin : IEntityLogic
{
	public int m_entityId;
	private GameScene m_scene;
	private FEntityEngine m_entityEngine;
	private FSpriteEngine m_spriteEngine;
	private Planet m_planet;
	bool goTowardsMisse;
	float goTowardMult;
	/// <summary>
	/// -1 means no countdown. Otherwise the value is decremented each update and the coin is
	/// removed when it reaches 0.
	/// </summary>
	private int m_destroyAfterTicks;
	private int m_blinkAfterTicks;
	private int m_animCounter;
	private int m_sprite;
	private Vector2 m_velocity;
	/// <summary>
	/// Stays -1 until first needed, then holds the squared magnet radius after item effects.
	/// </summary>
	private int m_radiusToGrabCoin = -1;
	
	public Coin(Vector2 pos, Planet planet)
	{
		m_scene = Main.m_gameScene;
		m_entityEngine = Main.m_gameScene.m_gameEntityEngine;
		m_spriteEngine = Main.m_gameScene.m_gameSpriteEngine;
		
		// pos is relative to the planet when one is given, and absolute otherwise.
		Vector2 offsetPosition = pos + (planet != null ? planet.m_pos : Vector2.zero);
		
		m_planet = planet;
		m_destroyAfterTicks = -1;
		m_velocity = Vector2.zero;
		
		m_entityId = m_entityEngine.addEntity(EntityType.Coin, offsetPosition);
		if(m_entityId >= 0)
		{
			int mySprite = m_entityEngine.createEntitySprite(m_entityId,m_spriteEngine,new Vector2(0f,0f), FrameData.get(SpriteFrame.COIN_1));
			m_spriteEngine.setSpriteScale(mySprite,0.7f);
			m_spriteEngine.setSpriteOrder(mySprite,100,true);
			m_sprite = mySprite;
			m_entityEngine.initEntityLogic(m_entityId,this);
		
			m_entityEngine.setEntityOrder(m_entityId,100f);
			
			m_entityEngine.setEntityVisualScale(m_entityId,0f);
			// Scales from 0 to 1 after a random start delay of up to 0.2, so coins spawned
			// together do not all pop in at once.
			m_entityEngine.addEntityTween(m_entityId, TweenProperty.scale, TweenStyle.ease_out_back, new Vector2(0f,0f), new Vector2(1f,0f), 0.1f, Random.Range(0f,0.2f));
			m_animCounter = 30;
		}
		
		goTowardsMisse = false;
		goTowardMult = 0f;
	}
	
	public void init()
	{
	}
	
	public void setAutodestroy(int ticks)
	{
		m_destroyAfterTicks = ticks;
		// Example: 450 ticks start blinking at 315, so the final 135 updates blink.
		m_blinkAfterTicks = (int)(ticks*0.7f);
	}
	
	public void setVelocity(Vector2 velocity)
	{
		m_velocity = velocity;
	}
	
	public void update()
	{	
		if(m_planet != null )
		{
			if(m_planet.m_curLodLevel<3 || goTowardsMisse)
			{
				animate();
				checkCollect();
			}
		}
		else
		{
			float speedSquared = m_velocity.SqrMagnitude();
			// Velocity shrinks by 10% per update until its squared length is 1 or less. A throw at
			// speed 30 falls below the collect threshold (squared 5, about 2.24) after 25 updates.
			if(speedSquared>1f)
			{
				m_entityEngine.moveEntity(m_entityId,m_velocity);
				m_velocity*=0.9f;
			}
			animate();
			if(speedSquared<5f)
			{
				checkCollect();
			}
		}
		
		if(m_destroyAfterTicks>= 0)
		{
			// destroy runs when the counter hits 0. The decrement below then takes it to -1, so it
			// does not repeat.
			if(m_destroyAfterTicks==0)
			{
				destroy();
			}
			if(m_blinkAfterTicks==0)
			{
				m_spriteEngine.setSpriteAnimation(m_sprite,5);
			}
			m_blinkAfterTicks--;
			m_destroyAfterTicks--;
		}
	}
	
	public void animate()
	{
		// Once blinking has begun, the periodic animation is skipped so it cannot replace the
		// blink.
		if(m_destroyAfterTicks>=0 && m_blinkAfterTicks<=0 ) return;
		m_animCounter--;
		if(m_animCounter <= 0)
		{
			m_spriteEngine.setSpriteAnimation(m_sprite,4);
			m_animCounter = 90;
		}
	}
	
	public void checkCollect()
	{
		if(!m_scene.m_flyingRabbid.m_hasBeenLaunched)
		{
			return;
		}
		
		// A coin that is already being pulled keeps homing even outside the game state.
		if(m_scene.m_stateMachine.getCurrentState() == m_scene.state_game || goTowardsMisse)
		{
			Vector2 d = m_entityEngine.m_entities[m_scene.m_flyingRabbid.m_bodyEntId].position - m_entityEngine.m_entities[m_entityId].position;
			
			float distance = d.sqrMagnitude;
			
			// Computed once: 8000 (about 89 units, squared) is passed by ref so a magnet item can
			// change it.
			if(m_radiusToGrabCoin == -1){
				m_radiusToGrabCoin = 8000;
				ItemManager.Instance.applyItemEffect(ConsumableItemEffectType.MagnetRadius, ref m_radiusToGrabCoin);
			}
			
			if(distance < m_radiusToGrabCoin)
			{
				goTowardsMisse = true;
			}
			
			if(goTowardsMisse)
			{
				goTowardMult+=0.05f;
				// d is measured before the move, so each step closes goTowardMult of the gap: 5%,
				// then 10%, and so on.
				m_entityEngine.setEntityPosition(m_entityId, (Vector2)m_entityEngine.getEntityPosition(m_entityId) + (d*goTowardMult) );
			}
			
			// Collects within about 41 units (squared 1700). The base value of 1 can be raised by
			// a coin-value item effect.
			if(distance<1700f)
			{
				int value = 1;
				ItemManager.Instance.applyItemEffect(ConsumableItemEffectType.CoinValue, ref value);
				Options.AddCoins(value,true,false);
				m_scene.m_collectedCoins += value;
				
				MissionDisplaySmall.refreshPanel = true;
				GameScene.createSingleShotParticleEffect(m_entityEngine.getEntityPosition(m_entityId), Main.m_gameScene.fxCoinPickupPrefab, 1f);
				destroy();
				Main.m_soundEngine.playSound(AudioStorage.get(HSound.COLLECT_COIN),0.4f,false);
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
