using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed table of sprites of one sheet, seen by one camera on one layer. A sprite is placed
/// relative to its parent sprite, to its entity (FEntityEngine) or to the engine, whose GameObject
/// offsets the whole layer; parents pass on their position, scale, rotation, colour and visibility.
/// update() runs the tweens and frame animations and works out where each sprite is drawn. No
/// pixels are drawn: the engine keeps the data.
/// </summary>
public class FSpriteEngine
{
	public GameObject m_gameObject;
	public Material m_material;
	public FSprite[] m_sprites;
	internal Camera m_camera;
	private int m_layer;
	private FTweener m_tweener;

	/// <summary>
	/// The texture size, the two flags and the shader only set how the sheet was drawn; nothing is
	/// drawn here, so they are not kept.
	/// </summary>
	public FSpriteEngine(Material material, Camera camera, int layer, int maxSprites, int textureWidth, int textureHeight, bool flag1, bool flag2 = false, Shader shader = null)
	{
		m_material = material;
		m_camera = camera;
		m_layer = layer;
		m_sprites = new FSprite[maxSprites];
		m_tweener = new FTweener(maxSprites, applyTween);
		m_gameObject = new GameObject("FSpriteEngine " + (material != null ? material.name : ""));
		m_gameObject.layer = layer;
	}

	/// <summary>Returns the sprite id, or -1 when the engine is full. The sprite takes the frame's size.</summary>
	public int addSprite(Vector3 position, FFrame frame)
	{
		for (int i = 0; i < m_sprites.Length; i++)
		{
			if (m_sprites[i] == null)
			{
				m_sprites[i] = new FSprite();
				m_sprites[i].position = position;
				setSpriteFrameAndDimensions(i, frame);
				return i;
			}
		}
		return -1;
	}

	/// <summary>A new sprite placed in its parent's space.</summary>
	internal int addChildSprite(int parentSpriteId, Vector3 localPosition, FFrame frame)
	{
		int id = addSprite(localPosition, frame);
		if (id >= 0)
		{
			linkChild(parentSpriteId, id);
		}
		return id;
	}

	/// <summary>Removes the sprite and its children; an id that holds no sprite is ignored.</summary>
	public void removeSprite(int spriteId)
	{
		if (spriteId < 0 || m_sprites[spriteId] == null)
		{
			return;
		}
		FSprite sprite = m_sprites[spriteId];
		if (sprite.children != null)
		{
			foreach (int child in sprite.children.ToArray())
			{
				removeSprite(child);
			}
		}
		if (sprite.parent >= 0 && m_sprites[sprite.parent] != null)
		{
			m_sprites[sprite.parent].children.Remove(spriteId);
		}
		m_tweener.removeTweens(spriteId);
		m_sprites[spriteId] = null;
	}

	/// <summary>The child keeps its current offset from the parent as its position in the parent's space.</summary>
	public void addChildToSprite(int parentSpriteId, int childSpriteId)
	{
		FSprite child = m_sprites[childSpriteId];
		child.position = currentGlobalPos(childSpriteId) - currentGlobalPos(parentSpriteId);
		child.entity = null;
		linkChild(parentSpriteId, childSpriteId);
	}

	private void linkChild(int parentSpriteId, int childSpriteId)
	{
		FSprite parent = m_sprites[parentSpriteId];
		if (parent.children == null)
		{
			parent.children = new List<int>();
		}
		parent.children.Add(childSpriteId);
		m_sprites[childSpriteId].parent = parentSpriteId;
	}

	public void addTweenToSprite(int spriteId, TweenProperty property, TweenStyle style, Vector3 from, Vector3 to, float duration, float delay = 0)
	{
		m_tweener.addTween(spriteId, property, style, from, to, duration, delay);
	}

	public void removeTweens(int spriteId)
	{
		m_tweener.removeTweens(spriteId);
	}

	private void applyTween(int spriteId, TweenProperty property, Vector3 value)
	{
		FSprite sprite = m_sprites[spriteId];
		switch (property)
		{
			case TweenProperty.position:
				sprite.position = value;
				break;
			case TweenProperty.scale:
				sprite.scale = value.x;
				break;
			case TweenProperty.local_rot:
				sprite.rotation = value;
				break;
			case TweenProperty.alpha:
				sprite.color.a = value.x;
				break;
		}
	}

	public void flipSprite(int spriteId, bool flipX, bool flipY)
	{
		m_sprites[spriteId].flipX = flipX;
		m_sprites[spriteId].flipY = flipY;
	}

	/// <summary>Adds to the sprite's rotation; the flag is not used.</summary>
	public void rotateSprite(int spriteId, Vector3 rotation, bool flag)
	{
		m_sprites[spriteId].rotation += rotation;
	}

	public void setSpriteRotation(int spriteId, Vector3 rotation)
	{
		m_sprites[spriteId].rotation = rotation;
	}

	public void scaleSpriteDimensions(int spriteId, Vector2 scale)
	{
		m_sprites[spriteId].width *= scale.x;
		m_sprites[spriteId].height *= scale.y;
	}

	public void setSpriteDimensions(int spriteId, float width, float height)
	{
		m_sprites[spriteId].width = width;
		m_sprites[spriteId].height = height;
	}

	public void setSpriteAlpha(int spriteId, float alpha)
	{
		m_sprites[spriteId].color.a = alpha;
	}

	/// <summary>
	/// Colours the sprite and, through it, its children. The alpha is taken only with
	/// includeAlpha; the second flag is not used.
	/// </summary>
	public void setSpriteColor(int spriteId, Color color, bool includeAlpha = false, bool flag2 = false)
	{
		FSprite sprite = m_sprites[spriteId];
		sprite.color = new Color(color.r, color.g, color.b, includeAlpha ? color.a : sprite.color.a);
	}

	/// <summary>Changes the picture only; the sprite keeps its dimensions.</summary>
	public void setSpriteFrame(int spriteId, FFrame frame)
	{
		setFrame(m_sprites[spriteId], frame);
	}

	public void setSpriteFrameAndDimensions(int spriteId, FFrame frame)
	{
		FSprite sprite = m_sprites[spriteId];
		setFrame(sprite, frame);
		sprite.width = frame.width;
		sprite.height = frame.height;
	}

	private static void setFrame(FSprite sprite, FFrame frame)
	{
		sprite.frame = frame;
		sprite.flipX = frame.flipX;
		sprite.flipY = frame.flipY;
	}

	/// <summary>Plays a strip of FAnimSupport.stripStorage from its first frame.</summary>
	public void setSpriteAnimation(int spriteId, int animStripId)
	{
		FSprite sprite = m_sprites[spriteId];
		AnimStrip strip = FAnimSupport.stripStorage[animStripId];
		sprite.animStrip = animStripId;
		sprite.animFrame = 0;
		sprite.animTicks = 0;
		sprite.animLoops = strip.loops;
		if (strip.frameCount > 0)
		{
			setFrame(sprite, strip.frames[0]);
		}
	}

	/// <summary>Each frame shows for its frameTime times ANIM_LOGIC_TICKS updates; after the last loop the last frame stays.</summary>
	private void stepAnimation(FSprite sprite)
	{
		AnimStrip strip = FAnimSupport.stripStorage[sprite.animStrip];
		if (strip.frameCount == 0)
		{
			sprite.animStrip = -1;
			return;
		}
		sprite.animTicks++;
		if (sprite.animTicks < strip.frameTime[sprite.animFrame] * FAnimSupport.ANIM_LOGIC_TICKS)
		{
			return;
		}
		sprite.animTicks = 0;
		int next = sprite.animFrame + 1;
		if (next >= strip.frameCount)
		{
			if (sprite.animLoops > 0 && --sprite.animLoops == 0)
			{
				sprite.animStrip = -1;
				return;
			}
			next = 0;
		}
		sprite.animFrame = next;
		setFrame(sprite, strip.frames[next]);
	}

	/// <summary>With includeChildren the children get the same order.</summary>
	public void setSpriteOrder(int spriteId, float order, bool includeChildren = false)
	{
		FSprite sprite = m_sprites[spriteId];
		sprite.order = order;
		if (includeChildren && sprite.children != null)
		{
			foreach (int child in sprite.children)
			{
				setSpriteOrder(child, order, true);
			}
		}
	}

	/// <summary>Sets the position in the parent's space (entity, parent sprite or engine); the flag is not used.</summary>
	public void setSpritePosition(int spriteId, Vector3 position, bool flag = false)
	{
		m_sprites[spriteId].position = position;
	}

	public void setSpriteScale(int spriteId, float scale)
	{
		m_sprites[spriteId].scale = scale;
	}

	/// <summary>A hidden sprite hides its children; with includeChildren they are set as well.</summary>
	public void setSpriteVisibility(int spriteId, bool visible, bool includeChildren = false)
	{
		FSprite sprite = m_sprites[spriteId];
		sprite.visible = visible;
		if (includeChildren && sprite.children != null)
		{
			foreach (int child in sprite.children)
			{
				setSpriteVisibility(child, visible, true);
			}
		}
	}

	/// <summary>A GameObject standing for the layer as drawn now, at the engine's place, that outlives the engine.</summary>
	public GameObject cloneAsGameObject()
	{
		GameObject clone = new GameObject(m_gameObject.name + " (copy)");
		clone.layer = m_layer;
		clone.transform.position = m_gameObject.transform.position;
		return clone;
	}

	/// <summary>
	/// Moves the layer into a new entity: the entity gets the layer's GameObject copy, placed at the
	/// position, and the engine is emptied. Returns the entity id, or -1.
	/// </summary>
	public int createEntityFromEngineAndClear(FEntityEngine entityEngine, Vector2 position)
	{
		int entityId = entityEngine.addEntity(EntityType.UiElement, position);
		if (entityId >= 0)
		{
			entityEngine.attachGameObject(entityId, cloneAsGameObject(), 1f);
		}
		clear();
		return entityId;
	}

	public void clear()
	{
		for (int i = 0; i < m_sprites.Length; i++)
		{
			m_sprites[i] = null;
		}
		m_tweener.clear();
	}

	public void update()
	{
		m_tweener.update();
		for (int i = 0; i < m_sprites.Length; i++)
		{
			FSprite sprite = m_sprites[i];
			if (sprite == null)
			{
				continue;
			}
			if (sprite.animStrip >= 0)
			{
				stepAnimation(sprite);
			}
			Vector3 pos, rot;
			float scale;
			Color color;
			bool visible;
			getBase(sprite, out pos, out scale, out rot, out color, out visible);
			sprite.globalPos = pos + Quaternion.Euler(0, 0, rot.z) * (sprite.position * scale);
			sprite.globalScale = scale * sprite.scale;
			sprite.globalColor = color * sprite.color;
			sprite.globalVisible = visible && sprite.visible;
		}
	}

	public void destroy()
	{
		clear();
		Object.Destroy(m_gameObject);
	}

	/// <summary>Where the sprite is now in the engine's space, without waiting for update.</summary>
	internal Vector3 currentGlobalPos(int spriteId)
	{
		FSprite sprite = m_sprites[spriteId];
		Vector3 pos, rot;
		float scale;
		Color color;
		bool visible;
		getBase(sprite, out pos, out scale, out rot, out color, out visible);
		return pos + Quaternion.Euler(0, 0, rot.z) * (sprite.position * scale);
	}

	/// <summary>The space a sprite's own values are given in: its parent sprite's, its entity's or the engine's.</summary>
	private void getBase(FSprite sprite, out Vector3 pos, out float scale, out Vector3 rot, out Color color, out bool visible)
	{
		if (sprite.parent >= 0)
		{
			FSprite parent = m_sprites[sprite.parent];
			getBase(parent, out pos, out scale, out rot, out color, out visible);
			pos += Quaternion.Euler(0, 0, rot.z) * (parent.position * scale);
			scale *= parent.scale;
			rot += parent.rotation;
			color *= parent.color;
			visible = visible && parent.visible;
		}
		else if (sprite.entity != null)
		{
			FEntity entity = sprite.entity;
			pos = new Vector3(entity.position.x, entity.position.y, entity.depth);
			scale = entity.scale * entity.visualData.scale;
			rot = entity.rotation;
			color = entity.visualData.color;
			visible = true;
		}
		else
		{
			pos = Vector3.zero;
			scale = 1f;
			rot = Vector3.zero;
			color = Color.white;
			visible = true;
		}
	}

	/// <summary>Screen pixels of a point of the engine's space, through the engine's camera.</summary>
	internal Vector3 toScreen(Vector3 enginePos)
	{
		return m_camera.WorldToScreenPoint(m_gameObject.transform.position + enginePos);
	}
}
