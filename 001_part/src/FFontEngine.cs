using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Bitmap text drawn with its own sprite engine, m_spriteEngine. A string is an anchor sprite with
/// a glyph sprite per character as its children, and the anchor's id is the string's id: moving,
/// hiding, colouring, attaching to an entity or removing the anchor does so to the whole string.
/// The font properties file gives the glyph cell size and the characters the sheet holds, one
/// setting a line: "width 24", "height 32", "chars " followed by the characters; characters
/// outside it are not drawn and take no room. The engine keeps each string's text and position.
/// </summary>
public class FFontEngine
{
	/// <summary>Every engine not yet destroyed, for the console player.</summary>
	public static readonly List<FFontEngine> s_liveEngines = new List<FFontEngine>();
	private static readonly Vector3 SHADOW_OFFSET = new Vector3(2f, -2f, 0f);

	public FSpriteEngine m_spriteEngine;
	public float m_charSpacingScale = 1f;
	private float m_baseScale;
	private float m_globalScale = 1f;
	private int m_glyphWidth;
	private int m_glyphHeight;
	private Dictionary<char, FFrame> m_glyphs = new Dictionary<char, FFrame>();
	// The text of each string, by anchor id, and the anchor it was made on.
	private string[] m_texts;
	private FSprite[] m_anchors;
	// Strings moved into an entity's GameObject by createEntityFromEngineAndClear, with their
	// place in that GameObject.
	private List<FEntity> m_bakedEntities = new List<FEntity>();
	private List<string> m_bakedTexts = new List<string>();
	private List<Vector3> m_bakedPositions = new List<Vector3>();

	/// <summary>
	/// Holds up to maxChars sprites (glyphs and anchors); scale sizes all its text. The flags, the
	/// crop and the shader only set how the text was drawn; nothing is drawn here.
	/// </summary>
	public FFontEngine(Material material, int maxChars, Camera camera, int layer, bool flag1, FCrop crop, TextAsset fontProperties, Shader shader, bool flag2, float scale)
	{
		m_spriteEngine = new FSpriteEngine(material, camera, layer, maxChars, 0, 0, flag1, flag2, shader);
		m_baseScale = scale;
		m_texts = new string[maxChars];
		m_anchors = new FSprite[maxChars];
		foreach (string rawLine in fontProperties.text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			if (line.StartsWith("width "))
			{
				m_glyphWidth = int.Parse(line.Substring(6));
			}
			else if (line.StartsWith("height "))
			{
				m_glyphHeight = int.Parse(line.Substring(7));
			}
			else if (line.StartsWith("chars "))
			{
				// The sheet holds the glyphs in rows of 32 cells.
				string chars = line.Substring(6);
				for (int i = 0; i < chars.Length; i++)
				{
					m_glyphs[chars[i]] = new FFrame((i % 32) * m_glyphWidth, (i / 32) * m_glyphHeight, m_glyphWidth, m_glyphHeight);
				}
			}
		}
		s_liveEngines.Add(this);
	}

	/// <summary>The scale of strings made from now on.</summary>
	public void setGlobalScale(float scale)
	{
		m_globalScale = scale;
	}

	/// <summary>Returns the string id (its anchor sprite), or -1 when the engine is full.</summary>
	public int createString(string text, Vector3 position, float scale, FAlign xAlign, FAlign yAlign)
	{
		int stringId = newString(position);
		if (stringId >= 0)
		{
			layoutString(stringId, text, scale, xAlign, yAlign, 0f, false);
		}
		return stringId;
	}

	/// <summary>Writes a new text into an existing string, which keeps its place, colour and entity.</summary>
	public void createString(int stringId, string text, float scale, FAlign xAlign, FAlign yAlign)
	{
		layoutString(stringId, text, scale, xAlign, yAlign, 0f, false);
	}

	/// <summary>The text in that colour over a black copy of it, set off down and to the right.</summary>
	public int createDropShadowString(string text, Vector3 position, float scale, Color color, FAlign xAlign, FAlign yAlign)
	{
		int stringId = newString(position);
		if (stringId >= 0)
		{
			updateDropShadowString(stringId, text, scale, color, xAlign, yAlign);
		}
		return stringId;
	}

	public void updateDropShadowString(int stringId, string text, float scale, Color color, FAlign xAlign, FAlign yAlign)
	{
		layoutString(stringId, text, scale, xAlign, yAlign, 0f, true);
		setStringColor(stringId, color);
	}

	/// <summary>The text broken into lines at spaces to fit the width; the flag is not used.</summary>
	public int createTextBox(string text, Vector3 position, float scale, FAlign xAlign, FAlign yAlign, float width, bool flag = true)
	{
		int stringId = newString(position);
		if (stringId >= 0)
		{
			layoutString(stringId, text, scale, xAlign, yAlign, width, false);
		}
		return stringId;
	}

	/// <summary>Width of the text's longest line at that scale.</summary>
	public float getStringWidth(string text, float scale)
	{
		float width = 0f;
		foreach (string line in text.Split('\n'))
		{
			width = Mathf.Max(width, getLineWidth(line));
		}
		return width * scale * m_globalScale * m_baseScale;
	}

	public void removeStringWithAnchor(int stringId)
	{
		m_spriteEngine.removeSprite(stringId);
		m_texts[stringId] = null;
	}

	/// <summary>Turns the string by that angle about its anchor.</summary>
	public void rotateString(int stringId, float angle)
	{
		m_spriteEngine.rotateSprite(stringId, new Vector3(0f, 0f, angle), false);
	}

	public void setStringAlpha(int stringId, float alpha)
	{
		m_spriteEngine.setSpriteAlpha(stringId, alpha);
	}

	public void setStringColor(int stringId, Color color)
	{
		m_spriteEngine.setSpriteColor(stringId, color, true);
	}

	public void setStringPosition(int stringId, Vector3 position)
	{
		m_spriteEngine.setSpritePosition(stringId, position);
	}

	public void setStringVisibility(int stringId, bool visible)
	{
		m_spriteEngine.setSpriteVisibility(stringId, visible);
	}

	/// <summary>
	/// Moves the text into a new entity, as its sprite engine does with its sprites, and empties the
	/// engine. The texts are still reported, at their places in the entity's GameObject.
	/// </summary>
	public int createEntityFromEngineAndClear(FEntityEngine entityEngine, Vector2 position)
	{
		List<string> texts = new List<string>();
		List<Vector3> positions = new List<Vector3>();
		for (int i = 0; i < m_texts.Length; i++)
		{
			if (isLive(i))
			{
				texts.Add(m_texts[i]);
				positions.Add(m_spriteEngine.currentGlobalPos(i));
			}
		}
		int entityId = m_spriteEngine.createEntityFromEngineAndClear(entityEngine, position);
		clear();
		if (entityId >= 0)
		{
			for (int i = 0; i < texts.Count; i++)
			{
				m_bakedEntities.Add(entityEngine.m_entities[entityId]);
			}
			m_bakedTexts.AddRange(texts);
			m_bakedPositions.AddRange(positions);
		}
		return entityId;
	}

	/// <summary>For the console player: each string on screen at the last update, with its anchor's screen position.</summary>
	public void collectScreenTexts(List<KeyValuePair<string, Vector2>> into)
	{
		for (int i = 0; i < m_texts.Length; i++)
		{
			if (!isLive(i) || m_texts[i].Length == 0)
			{
				continue;
			}
			FSprite anchor = m_anchors[i];
			if (anchor.globalVisible && anchor.globalScale != 0f && anchor.globalColor.a > 0f)
			{
				addIfInView(into, m_texts[i], m_spriteEngine.toScreen(anchor.globalPos));
			}
		}
		for (int i = 0; i < m_bakedEntities.Count; i++)
		{
			FEntity entity = m_bakedEntities[i];
			if (entity.active && entity.scale != 0f && entity.visualData.scale != 0f && entity.visualData.color.a > 0f && m_bakedTexts[i].Length > 0)
			{
				addIfInView(into, m_bakedTexts[i], m_spriteEngine.m_camera.WorldToScreenPoint(entity.visualData.m_transform.TransformPoint(m_bakedPositions[i])));
			}
		}
	}

	/// <summary>Only texts whose anchor is in front of the camera and inside its viewport are seen.</summary>
	private void addIfInView(List<KeyValuePair<string, Vector2>> into, string text, Vector3 screen)
	{
		if (screen.z >= 0f && m_spriteEngine.m_camera.pixelRect.Contains(screen))
		{
			into.Add(new KeyValuePair<string, Vector2>(text, new Vector2(screen.x, screen.y)));
		}
	}

	/// <summary>Removes every string.</summary>
	public void clear()
	{
		m_spriteEngine.clear();
		Array.Clear(m_texts, 0, m_texts.Length);
		Array.Clear(m_anchors, 0, m_anchors.Length);
	}

	public void update()
	{
		m_spriteEngine.update();
	}

	public void destroy()
	{
		m_spriteEngine.destroy();
		s_liveEngines.Remove(this);
	}

	private int newString(Vector3 position)
	{
		int stringId = m_spriteEngine.addSprite(position, new FFrame(0, 0, 0, 0));
		if (stringId >= 0)
		{
			m_anchors[stringId] = m_spriteEngine.m_sprites[stringId];
		}
		return stringId;
	}

	/// <summary>The string's text is here and its anchor has not been removed.</summary>
	private bool isLive(int stringId)
	{
		return m_texts[stringId] != null && m_spriteEngine.m_sprites[stringId] == m_anchors[stringId];
	}

	/// <summary>
	/// Replaces the anchor's glyphs with those of the text, in font units under the anchor, whose
	/// scale becomes the string's. A wrap width above 0 breaks the text into lines that fit it.
	/// </summary>
	private void layoutString(int stringId, string text, float scale, FAlign xAlign, FAlign yAlign, float wrapWidth, bool shadow)
	{
		FSprite anchor = m_spriteEngine.m_sprites[stringId];
		if (anchor.children != null)
		{
			foreach (int child in anchor.children.ToArray())
			{
				m_spriteEngine.removeSprite(child);
			}
		}
		m_texts[stringId] = text;
		float stringScale = scale * m_globalScale * m_baseScale;
		m_spriteEngine.setSpriteScale(stringId, stringScale);
		string shown = wrapWidth > 0f ? wrapText(text, wrapWidth / stringScale) : text;
		if (shadow)
		{
			int shadowId = m_spriteEngine.addChildSprite(stringId, SHADOW_OFFSET, new FFrame(0, 0, 0, 0));
			if (shadowId >= 0)
			{
				m_spriteEngine.setSpriteColor(shadowId, Color.black);
				addGlyphs(shadowId, shown, xAlign, yAlign);
			}
		}
		addGlyphs(stringId, shown, xAlign, yAlign);
	}

	private void addGlyphs(int parentId, string text, FAlign xAlign, FAlign yAlign)
	{
		string[] lines = text.Split('\n');
		float blockHeight = lines.Length * m_glyphHeight;
		float top = yAlign == FAlign.TOP ? 0f : (yAlign == FAlign.BOTTOM ? blockHeight : blockHeight * 0.5f);
		for (int l = 0; l < lines.Length; l++)
		{
			float lineWidth = getLineWidth(lines[l]);
			float x = xAlign == FAlign.LEFT ? 0f : (xAlign == FAlign.RIGHT ? -lineWidth : -lineWidth * 0.5f);
			float y = top - (l + 0.5f) * m_glyphHeight;
			foreach (char c in lines[l])
			{
				FFrame glyph;
				if (!m_glyphs.TryGetValue(c, out glyph))
				{
					continue;
				}
				if (c != ' ')
				{
					m_spriteEngine.addChildSprite(parentId, new Vector3(x + m_glyphWidth * 0.5f, y, 0f), glyph);
				}
				x += m_glyphWidth * m_charSpacingScale;
			}
		}
	}

	/// <summary>Width of one line in font units.</summary>
	private float getLineWidth(string line)
	{
		int count = 0;
		foreach (char c in line)
		{
			if (m_glyphs.ContainsKey(c))
			{
				count++;
			}
		}
		return count * m_glyphWidth * m_charSpacingScale;
	}

	/// <summary>Breaks each paragraph at spaces into lines no wider than maxWidth font units; a longer word keeps a line of its own.</summary>
	private string wrapText(string text, float maxWidth)
	{
		StringBuilder wrapped = new StringBuilder();
		string[] paragraphs = text.Split('\n');
		for (int p = 0; p < paragraphs.Length; p++)
		{
			string line = "";
			foreach (string word in paragraphs[p].Split(' '))
			{
				string longer = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && getLineWidth(longer) > maxWidth)
				{
					wrapped.Append(line).Append('\n');
					line = word;
				}
				else
				{
					line = longer;
				}
			}
			wrapped.Append(line);
			if (p < paragraphs.Length - 1)
			{
				wrapped.Append('\n');
			}
		}
		return wrapped.ToString();
	}
}
