/*
 * Builds the shop catalogue of coin, gem and hamburger entries from fixed tables, each entry
 * holding its table index as id, a price, a quantity and a type. Coin and gem entries get price 0,
 * their prices sitting in the static float tables at the same index; hamburger entries take prices
 * from their own table, so index 1 gives price 99 for 5.
 */
using UnityEngine;


public class ShopElement
{
	public int m_Id;
	public int m_Price;
	public int m_Num;
	public ShopElementType m_Type;

	public ShopElement(int id,int price,int num,ShopElementType type)
	{
		m_Id = id;
		m_Price = price;
		m_Num = num;
		m_Type = type;
	}
}

public class ShopManager
{

	public static float[] coin_Pirce = new float[]{1.99f,4.99f,9.99f,19.99f,49.99f,99.99f};
	public static float[] gem_Pirce = new float[]{1.99f,4.99f,9.99f,19.99f,49.99f,99.99f};

	public static int[] save = new int[]{0,5,20,30,35,40};

	public const int COIN_NUM = 6;
	public const int GEM_NUM = 6;
	public const int HAMBURGER_NUM = 3;

	private int[] coin_Num = new int[]{100000,260000,600000, 1300000,3400000, 7000000};
	private int[] gem_Num = new int[]{500,1300,3000, 6500,17000,35000};
	private int[] hamburger_Num = new int[]{1,5,10};

	private int[] hamburger_Price = new int[]{20,99,199};

	public ShopElement[] coinElements;

	public ShopElement[] gemElements;

	public ShopElement[] hamburgerElements;

	public ShopManager ()
	{

		coinElements = new ShopElement[COIN_NUM];
		gemElements = new ShopElement[GEM_NUM];


		// One loop fills both coin and gem arrays, so GEM_NUM must equal COIN_NUM; both tables
		// hold six counts.
		for(int i=0;i<COIN_NUM;i++)
		{
			coinElements[i] = new ShopElement(i,0,coin_Num[i],ShopElementType.COIN);
			gemElements[i] = new ShopElement(i,0,gem_Num[i],ShopElementType.GEM);
		}


		hamburgerElements = new ShopElement[HAMBURGER_NUM];
		for(int i=0;i<HAMBURGER_NUM;i++)
		{
			hamburgerElements[i] = new ShopElement(i,hamburger_Price[i],hamburger_Num[i],ShopElementType.HAMBURGER);
		}
	}
}
