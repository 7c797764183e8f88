using UnityEngine;

/// <summary>
/// How an entity shows: its visual scale (on top of the physical scale; 0 hides it and stops its
/// touches), its colour, which tints its sprites, and its optional GameObject with a mesh
/// animation controller.
/// </summary>
public class FEntityVisualData
{
	public float scale = 1f;
	public Color color = Color.white;
	public bool hasGameObject;
	public GameObject m_gameObject;
	public Transform m_transform;
	public Vector3 m_gameObjectScale = Vector3.one;
	// The transform values the engine last wrote, so that changes made to the transform directly
	// stay until the entity itself moves, turns or scales.
	public Vector3 m_writtenPosition;
	public Vector3 m_writtenRotation;
	public Vector3 m_writtenScale;
	public GameObject m_animMesh;
	public string m_animClip;
	public string m_nextAnimClip;
	public float m_animStart;
}
