/*
 * Gives the bull's talking lines by number: its own idle lines (SELF) and its reactions (OUTER),
 * from the table CTalkingData loaded.
 */
public static class TalkingManager
{
	public static string GetSelfTalking(int id)
	{
		return CTalkingData.GetData(TalkingType.SELF, id).m_Dsp;
	}

	public static string GetOuterTalking(int id)
	{
		return CTalkingData.GetData(TalkingType.OUTER, id).m_Dsp;
	}
}
