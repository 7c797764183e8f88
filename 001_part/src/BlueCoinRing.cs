/*
 * Provides a blue coin pickup that bursts into a ring of ordinary Coin objects around the nearest
 * planet and then removes itself. The burst happens when the flying rabbid comes near during the
 * game state. On each update, checkCollect measures the squared distance to the rabbid body and
 * pulls the ring toward it once the rabbid is launched. On contact it reads the planet's radius,
 * gravity reach and gas-tank band to pick the ring radius.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class BlueCoinRing : IEntityLogic
{
	public int m_entityId;
	private GameScene m_scene;
	private FEntityEngine m_entityEngine;
	private FSpriteEngine m_spriteEngine;
	private int m_amount;
	bool goTowardsMisse;
	float goTowardMult;
	
	public BlueCoinRing(Vector2 pos, int amount)
	{
		m_scene = Main.m_gameScene;
		m_entityEngine = Main.m_gameScene.m_gameEntityEngine;
		m_spriteEngine = Main.m_gameScene.m_gameSpriteEngine;
		
		m_amount = amount;
		
		m_entityId = m_entityEngine.addEntity(EntityType.GenericGameItem, pos);
		if(m_entityId >= 0)
		{
			int mySprite = m_entityEngine.createEntitySprite(m_entityId,m_spriteEngine,new Vector2(0f,0f), FrameData.get(SpriteFrame.BLUE_COIN));
			m_spriteEngine.setSpriteScale(mySprite,1.1f);
			m_spriteEngine.setSpriteOrder(mySprite,100,true);
		
			m_entityEngine.initEntityLogic(m_entityId,this);
		
			m_entityEngine.setEntityOrder(m_entityId,100f);
		}
		
		goTowardsMisse = false;
		goTowardMult = 0f;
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
			Vector2 d = m_entityEngine.m_entities[m_scene.m_flyingRabbid.m_bodyEntId].position -
							m_entityEngine.m_entities[m_entityId].position;
				
			float distance = d.sqrMagnitude;
			
			// Squared distances: 8000 is about 89 units. The pull starts only after launch and is
			// never switched off.
			if(distance<8000f && m_scene.m_flyingRabbid.m_hasBeenLaunched)
			{
				goTowardsMisse = true;
			}
			
			if(goTowardsMisse)
			{
				// The step grows by 0.05 of the current gap each update: 5%, 10%, 15% and so on,
				// reaching the full gap after 20 updates.
				goTowardMult+=0.05f;
				m_entityEngine.setEntityPosition(m_entityId, (Vector2)m_entityEngine.getEntityPosition(m_entityId) + (d*goTowardMult) );
			}
			
			// Bursts at about 45 units (squared 2000), and only if a nearest planet index exists;
			// otherwise the ring stays and keeps being pulled.
			if(distance<2000f && Planet.nearestPlanet >= 0)
			{
				Planet planet = m_scene.m_planets[Planet.nearestPlanet];
				float planetRadius = planet.m_planetRadius;
				float gravityReach = planet.m_gravityReach - planetRadius;
				// m_gasTanksMinMax holds percentages of the band between the surface and the
				// gravity reach. Example: radius 100, reach 300 and (20,50) give a 200 band, then
				// (40,100), then 140 to 200 from the planet center.
				Vector2 gasTanksMinMax = (planet.m_gasTanksMinMax * gravityReach)/100f;
							
				gasTanksMinMax.x += planetRadius;
				gasTanksMinMax.y += planetRadius;
				float minVal = gasTanksMinMax.x;
				float maxVal = gasTanksMinMax.y;
			
				float baseAngle = 0f;
				// Evenly around the circle: 6 coins are 60 degrees apart.
				float increment = 360f/m_amount;
				// One random radius serves all coins, so they sit on a single circle.
				float radius = UnityEngine.Random.Range(maxVal, minVal);
				for(int i=0;i<m_amount;i++)
				{
					// Angle 0 puts the first coin straight along +y. Coin adds planet.m_pos, so
					// coinPos is relative to the planet.
					Vector2 coinPos =   new Vector2( Mathf.Sin(baseAngle*ToolBox.DEG_TO_RAD), Mathf.Cos(baseAngle*ToolBox.DEG_TO_RAD))*radius;
					Coin coin = new Coin( coinPos, planet);
					// Each coin removes itself after 450 update ticks.
					coin.setAutodestroy(3*30*5);
					baseAngle += increment;
				}
				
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
