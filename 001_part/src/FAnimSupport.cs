/*
 * Builds animation strips in a shared table of 100 slots indexed by strip id: createAnimStrip
 * sizes a strip's frame and timing arrays, then addFrame appends frames in order until that
 * capacity is full.
 */
using UnityEngine;

public static class FAnimSupport
{
	public static int ANIM_LOGIC_TICKS = 1;
	public static AnimStrip[] stripStorage = new AnimStrip[100];
	
	public static void createAnimStrip(int stripId, int maxFrames, AnimStyle animStyle)
	{
		// Without a loops argument, -1 is passed on.
		FAnimSupport.createAnimStrip(stripId, maxFrames, animStyle, -1);
	}
	
	public static void createAnimStrip(int stripId, int maxFrames, AnimStyle animStyle, int loops)
	{
		stripStorage[stripId].frameCount = 0;
		stripStorage[stripId].animStyle = animStyle;
		stripStorage[stripId].frames = new FFrame[maxFrames];
		stripStorage[stripId].frameTime = new int[maxFrames];
		stripStorage[stripId].loops = loops;
	}
	
	public static void addFrame(int stripId, FFrame frame, int frameTime)
	{
		// A full strip logs an error and drops the frame; the arrays never grow.
		if (stripStorage[stripId].frameCount >= stripStorage[stripId].frames.Length)
		{
			FDebug.LogError("Not enough framespace on AnimStrip");
			return;
		}
		stripStorage[stripId].frames[stripStorage[stripId].frameCount] = frame;
		stripStorage[stripId].frameTime[stripStorage[stripId].frameCount] = frameTime;
		stripStorage[stripId].frameCount++;
	}
}
