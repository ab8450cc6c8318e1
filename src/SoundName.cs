/*
 * Ids of the sounds that keep the name of their clip in the sound pack.
 */
public class SoundName
{
	public const int Cozy_Fire_BigButton_Click = 3;//按钮声
	public const int HUD_Item = 7;
	public const int HUD_MoneyIncrease = 8;
}
