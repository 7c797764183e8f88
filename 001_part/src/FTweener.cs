using System;
using UnityEngine;

/// <summary>
/// A fixed table of tweens on the targets of an engine (entity or sprite ids). A tween eases a
/// Vector3 from one value to another over seconds once its delay has passed, and hands each value
/// to the engine. A mirrored tween plays back to its start afterwards.
/// </summary>
public class FTweener
{
	private Action<int, TweenProperty, Vector3> m_apply;
	private bool[] m_used;
	private int[] m_target;
	private TweenProperty[] m_property;
	private TweenStyle[] m_style;
	private Vector3[] m_from;
	private Vector3[] m_to;
	private float[] m_start;
	private float[] m_duration;
	private bool[] m_mirror;

	public FTweener(int maxTweens, Action<int, TweenProperty, Vector3> apply)
	{
		m_apply = apply;
		m_used = new bool[maxTweens];
		m_target = new int[maxTweens];
		m_property = new TweenProperty[maxTweens];
		m_style = new TweenStyle[maxTweens];
		m_from = new Vector3[maxTweens];
		m_to = new Vector3[maxTweens];
		m_start = new float[maxTweens];
		m_duration = new float[maxTweens];
		m_mirror = new bool[maxTweens];
	}

	/// <summary>Returns the tween id, or -1 when the table is full.</summary>
	public int addTween(int targetId, TweenProperty property, TweenStyle style, Vector3 from, Vector3 to, float duration, float delay)
	{
		for (int i = 0; i < m_used.Length; i++)
		{
			if (!m_used[i])
			{
				m_used[i] = true;
				m_target[i] = targetId;
				m_property[i] = property;
				m_style[i] = style;
				m_from[i] = from;
				m_to[i] = to;
				m_start[i] = Time.time + delay;
				m_duration[i] = duration;
				m_mirror[i] = false;
				return i;
			}
		}
		return -1;
	}

	/// <summary>The tween plays back to its start value once it has reached its end value.</summary>
	public void setTweenMirror(int tweenId)
	{
		m_mirror[tweenId] = true;
	}

	public void removeTweens(int targetId)
	{
		for (int i = 0; i < m_used.Length; i++)
		{
			if (m_target[i] == targetId)
			{
				m_used[i] = false;
			}
		}
	}

	public void removeTweens(int targetId, TweenProperty property)
	{
		for (int i = 0; i < m_used.Length; i++)
		{
			if (m_target[i] == targetId && m_property[i] == property)
			{
				m_used[i] = false;
			}
		}
	}

	public void clear()
	{
		Array.Clear(m_used, 0, m_used.Length);
	}

	/// <summary>Applies every started tween at the current time; finished ones end on their last value.</summary>
	public void update()
	{
		for (int i = 0; i < m_used.Length; i++)
		{
			if (!m_used[i] || Time.time < m_start[i])
			{
				continue;
			}
			float t = m_duration[i] > 0 ? (Time.time - m_start[i]) / m_duration[i] : 1f;
			float end = m_mirror[i] ? 2f : 1f;
			if (t >= end)
			{
				m_used[i] = false;
				t = end;
			}
			// A mirrored tween runs its curve forwards, then the same curve backwards.
			float e = t <= 1f ? ease(m_style[i], t) : ease(m_style[i], 2f - t);
			m_apply(m_target[i], m_property[i], m_from[i] + (m_to[i] - m_from[i]) * e);
		}
	}

	private static float ease(TweenStyle style, float t)
	{
		const float back = 1.70158f;
		switch (style)
		{
			case TweenStyle.in_quad:
				return t * t;
			case TweenStyle.out_quad:
				return t * (2f - t);
			case TweenStyle.in_out_quad:
				return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case TweenStyle.in_out_cubic:
				return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
			case TweenStyle.out_bounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case TweenStyle.ease_in_back:
				return t * t * ((back + 1f) * t - back);
			case TweenStyle.ease_out_back:
				t -= 1f;
				return t * t * ((back + 1f) * t + back) + 1f;
			case TweenStyle.ease_in_out_back:
				float s = back * 1.525f;
				t *= 2f;
				if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			case TweenStyle.out_elastic:
				if (t <= 0f || t >= 1f) return t;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
			default:
				return t;
		}
	}
}
