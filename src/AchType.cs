// Achievement ids under the names some callers use for them (see AchVisitId).
public class AchType
{
	public class Type
	{
		// The fighting bull's challenge: a round won against it.
		public const int challengeAchivement = AchVisitId.WIN_SELF;
	}
}
