/// <summary>
/// The sheet frame of each SpriteFrame. The sheets' art is missing, so every frame is a blank
/// placeholder of one plain size, except EMPTY and the frames whose size the layout code builds on.
/// Each call returns a new frame, so a caller may flip or resize the one it got.
/// </summary>
public static class FrameData
{
	public static FFrame get(SpriteFrame frame)
	{
		FFrame result = sheetFrame(frame);
		result.name = frame.ToString();
		return result;
	}

	private static FFrame sheetFrame(SpriteFrame frame)
	{
		// The boost panel lays out 91-wide items, five a row, on its background.
		if (frame.ToString().StartsWith("IGS_ITEM_"))
		{
			return new FFrame(0, 0, 91, 91);
		}
		switch (frame)
		{
			case SpriteFrame.IGS_BACKGROUND:
				return new FFrame(0, 0, 500, 400);
			case SpriteFrame.EMPTY:
				return new FFrame(0, 0, 0, 0);
			// The popup panel is the layout's full 320-unit height at half scale, so it ends
			// centred once it has dropped one height into the screen.
			case SpriteFrame.POPUP_BACKGROUND:
				return new FFrame(0, 0, 600, 640);
			// The scroller cuts a 75 by 50 border off its bounds frame for the list's viewport,
			// wide enough to show the rows' first columns (rank at -190, icon at -175 units).
			case SpriteFrame.SHOP_SCROLLER_BOUNDS:
				return new FFrame(0, 0, 600, 460);
			default:
				return new FFrame(0, 0, 64, 64);
		}
	}
}
