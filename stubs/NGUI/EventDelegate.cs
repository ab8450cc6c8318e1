// Stand-in for NGUI 3's EventDelegate (NGUI is not rebuilt): a callback kept in the onFinished lists of
// tweens, play tweens and the like; one-shot entries are dropped once they have run.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot = false;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	static public void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			// A callback may have changed the list.
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del.oneShot) { list.RemoveAt(i); continue; }
			++i;
		}
	}

	static public void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		if (callback != null) list.Add(new EventDelegate(callback));
	}

	static public void Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (Find(list, callback) != null) return;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
	}

	static internal EventDelegate Find(List<EventDelegate> list, Callback callback)
	{
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].mCallback == callback) return list[i];
		return null;
	}

	internal Callback callback { get { return mCallback; } }
}
