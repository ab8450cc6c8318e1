// Level task ids (DiaryData.m_TaskId) that callers use by name.
public class Level
{
	// Winning rounds against the fighting bull.
	public const int Lv3 = 4;
}
