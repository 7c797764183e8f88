using UnityEngine;

public partial class ObjectIndicator : MonoBehaviour
{
	/// <summary>
	/// Moves an indicator pinned to the screen edge out of the HUD rectangles it would cover (and,
	/// before the launch, out of the launch ones), to the nearest side of the rectangle.
	/// </summary>
	private void CheckCoordinates(ref Vector2 uiPosition)
	{
		foreach (UiElementRect uiRect in m_uiRects)
		{
			PushOutOf(uiRect.Rect, ref uiPosition);
		}
		if (!m_flyingRabbit.m_hasBeenLaunched)
		{
			foreach (UiElementRect uiRect in m_beforeLaunchUiRects)
			{
				PushOutOf(uiRect.Rect, ref uiPosition);
			}
		}
	}

	private static void PushOutOf(Rect rect, ref Vector2 position)
	{
		if (!rect.Contains(position))
		{
			return;
		}
		float toLeft = position.x - rect.xMin;
		float toRight = rect.xMax - position.x;
		float toBottom = position.y - rect.yMin;
		float toTop = rect.yMax - position.y;
		float nearest = Mathf.Min(Mathf.Min(toLeft, toRight), Mathf.Min(toBottom, toTop));
		if (nearest == toLeft) position.x = rect.xMin;
		else if (nearest == toRight) position.x = rect.xMax;
		else if (nearest == toBottom) position.y = rect.yMin;
		else position.y = rect.yMax;
	}
}
