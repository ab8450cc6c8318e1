/*
 * Wraps one diary id, joining its mutable progress record from the depot (score, stars, unlock and
 * play stats) with its read-only table row from DiaryData. Setters write straight into the depot
 * record, so changes persist on the next depot save without any copy step. DiaryData.LoadData must
 * have run first, because the constructor reads the static table by index.
 */
using UnityEngine;

public class Diary
{
	private int m_Id;
	private DepotData_Diary m_Depot_Data;
	private DiaryData m_Data;
	
	public Diary(int id)
	{
		m_Id = id;
		// GetData_Diary creates the record if it is absent, so constructing a Diary also registers
		// it in the depot list.
		m_Depot_Data = GameData.Instance().depotData.GetData_Diary(id);
		m_Data = DiaryData.GetDiaryData(id);
	}
	
	public int Id
	{
		get{
			return m_Id;
		}
	}
	
	public int Score
	{
		get{
			return m_Depot_Data.score;
		}
		set{
			m_Depot_Data.score = value;
		}
	}
	
	public int KillAlieNum
	{
		get{
			return m_Depot_Data.killAlineNum;
		}
		set{
			m_Depot_Data.killAlineNum = value;
		}
	}
	
	public int FinishTaskNum
	{
		get{
			return m_Depot_Data.finishTaskNum;
		}
		set{
			m_Depot_Data.finishTaskNum = value;
		}
	}
	
	public int TimeLeft
	{
		get {
			return m_Depot_Data.timeLeft;
		}
		set {
			m_Depot_Data.timeLeft = value;
		}
	}
	
	public int PlayTimes
	{
		get{
			return m_Depot_Data.playTimes;
		}
		set{
			m_Depot_Data.playTimes = value;
		}
	}
	
	public int Hurt
	{
		get{
			return m_Depot_Data.hurt;
		}
		set{
			m_Depot_Data.hurt = value;
		}
	}
	
	public bool Unlock
	{
		get{
			return m_Depot_Data.unlock;
		}
		set{
			m_Depot_Data.unlock = value;
		}
	}
	
	public int StarNum
	{
		get{
			return m_Depot_Data.starNum;
		}
		set {
			m_Depot_Data.starNum = value;
		}
	}
	
	public bool IsPass
	{
		get{
			// A diary counts as passed once it has at least one star.
			return m_Depot_Data.starNum > 0;
		}
	}
	
	public bool IsCanPlayDiary
	{
		get{
			// Playable when the id does not exceed the unlocked frontier, so ids 0 through
			// maxCanPlayDiaryId inclusive.
			return m_Id <= GameData.Instance().depotData.maxCanPlayDiaryId;
		}
	}
	
	public bool IsLastDiary
	{
		get{
			// True only for id DIARY_NUM - 1, which is 49 with the current count.
			return m_Id == DiaryManager.DIARY_NUM - 1;
		}
	}
	
	public string Title
	{
		get {
			return m_Data.m_Name;
		}
	}
	
	public int GemCost
	{
		get {
			return m_Data.m_Cost;
		}
	}
	
	public int Exp
	{
		get {
			return m_Data.m_Exp;
		}
	}
	
	public float ExpMult {
		get {
			return m_Data.m_ExpMult;
		}
	}
	
	public int CoinNum
	{
		get {
			return m_Data.m_Coin;
		}
	}
	
	public float CoinNum_Mult
	{
		get {
			return m_Data.m_CoinMult;
		}
	}
	
	public int GemNum
	{
		get {
			return m_Data.m_Diamond;
		}
	}
	
	public float Gem_Prob
	{
		get {
			return m_Data.m_DiamondProb;
		}
	}
	
	public int Parts1Id
	{
		get {
			return m_Data.m_Parts1Id;
		}
	}
	
	public int Parts1IdNum
	{
		get {
			return m_Data.m_Parts1Count;
		}
	}
	
	public int Parts2Id
	{
		get {
			return m_Data.m_Parts2Id;
		}
	}
	
	public int Parts2IdNum
	{
		get {
			return m_Data.m_Parts2Count;
		}
	}
	
	public int Parts3Id
	{
		get {
			return m_Data.m_Parts3Id;
		}
	}
	
	public int Parts3IdNum
	{
		get {
			return m_Data.m_Parts3Count;
		}
	}
	
	public string TimeLineDsp
	{
		get {
			return m_Data.m_Intro;
		}
	}
	
	public string Dsp
	{
		get {
			return m_Data.m_Des;
		}
	}
	
	public int TaskId
	{
		get {
			return m_Data.m_TaskId;
		}
	}
	
	public int TaskNum
	{
		get{
			return m_Data.m_TaskNum;
		}
	}
	
	public int TaskTime
	{
		get {
			return m_Data.m_TaskTime;
		}
	}
}
