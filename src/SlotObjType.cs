/*
 * Slot machine prizes other than weapon parts (parts use their part id, 0..13): the m_ObjectId values
 * of the slot data, as SlotItem reads them.
 */
public enum SlotObjType
{
	Gem = 100,
	Coin = 101,
	Humberger = 200
}
