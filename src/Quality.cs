/*
 * Device quality tiers (QualityManager), a hundred apart so that a tier minus 100 is the tier below.
 */
public enum Quality
{
	Worst = 0,
	Low = 100,
	Medium = 200,
	High = 300
}
