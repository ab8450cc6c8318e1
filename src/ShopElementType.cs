/*
 * The shop's pages: coin packs, gem packs and hamburgers.
 */
public enum ShopElementType
{
	COIN,
	GEM,
	HAMBURGER
}
