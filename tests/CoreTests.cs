// The shared core: the object pool, the span timer, the new-day check, random picks and the 2D geometry.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives one part of the shared core directly and checks it against plain numbers; the
/// timer test resets EngineHost and steps its frames to move game time.
/// </summary>
public class CoreTests
{
	[Fact]
	public void PoolHandsBackFreedObjectsResetAndGrowsWhenEmpty()
	{
		// As DynamicBonusEffect's pool_DBData: no NewObject, so the pool makes DBData itself.
		ObjectPool<DBData> pool = new ObjectPool<DBData>(1, 2);
		pool.Init();
		DBData a = pool.Obtain();
		a.num = 5;
		pool.Free(a);
		// Freeing and then obtaining hands back the same instance, with num cleared to 0.
		Assert.Same(a, pool.Obtain());
		Assert.Equal(0, a.num);
		// Two objects are now out and one is still free, so the pool holds three in all; FreeAll
		// returns both, giving 3.
		pool.Obtain();
		Assert.Equal(1, pool.FreeSize());
		pool.FreeAll();
		Assert.Equal(3, pool.FreeSize());
	}

	[Fact]
	public void TimerFiresEverySpanUntilPaused()
	{
		EngineHost.Reset();
		int fired = 0;
		MTime timer = new MTime(0.2f);
		timer.OnTime += () => fired++;
		timer.Restart();
		// Twenty frames of 1/30 s come to about 0.667 s, so a 0.2 s span fires at 0.2, 0.4 and 0.6
		// s: three times.
		for (int i = 0; i < 20; i++) { EngineHost.Frame(); timer.Update(); }
		Assert.Equal(3, fired);
		timer.Pause();
		for (int i = 0; i < 20; i++) { EngineHost.Frame(); timer.Update(); }
		Assert.Equal(3, fired);
		// Restart(true) makes the first update after it fire at once, well before a fresh 0.2 s
		// span could pass.
		timer.Restart(true);
		EngineHost.Frame();
		timer.Update();
		Assert.Equal(4, fired);
	}

	[Fact]
	public void NewDayIsTheNextCalendarDay()
	{
		long lateEvening = new DateTime(2024, 5, 1, 23, 50, 0).Ticks;
		// These are only 20 minutes apart but across midnight, so it is a new day; the next pair
		// is almost 24 hours apart on one date, so it is not.
		Assert.True(MathUtil.CheckNewDay(new DateTime(2024, 5, 2, 0, 10, 0).Ticks, lateEvening));
		Assert.False(MathUtil.CheckNewDay(lateEvening, new DateTime(2024, 5, 1, 0, 5, 0).Ticks));
		Assert.True(MathUtil.CheckNewDay(MathUtil.GetTicksBySecond(MathUtil.GetCurSecondTime()), 0));
	}

	[Fact]
	public void RandomPicksFollowTheProbabilities()
	{
		int[] hits = new int[3];
		for (int i = 0; i < 1000; i++)
		{
			// With 1000 draws, index 2 is expected about 750 times and the range allows 100 either
			// way; the weight-0 index must never be picked.
			hits[MathUtil.getRandomByProbability(new float[] { 0.25f, 0f, 0.75f })]++;
		}
		Assert.Equal(0, hits[1]);
		Assert.InRange(hits[2], 650, 850);
	}

	[Fact]
	public void SegmentsMeetOnlyWithinBothAndPointsInsideQuadrangle()
	{
		Vector2 cross = Vector2.zero;
		Assert.True(MathUtil.LineIntersection2D(new Vector2(0, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0), ref cross));
		Assert.Equal(new Vector2(1, 1), cross);
		// The lines y = x and x + y = 3 meet at (1.5, 1.5), past the end of the first segment, so
		// the segments do not meet; the next pair is parallel.
		Assert.False(MathUtil.LineIntersect2D(new Vector2(0, 0), new Vector2(1, 1), new Vector2(3, 0), new Vector2(0, 3)));
		Assert.False(MathUtil.LineIntersect2D(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1)));

		Vector2[] square = { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) };
		// (1, 1) is the square's centre, while (3, 1) lies beyond its x = 2 edge.
		Assert.True(MathUtil.pInQuadrangle(square, new Vector2(1, 1)));
		Assert.False(MathUtil.pInQuadrangle(square, new Vector2(3, 1)));
	}
}
