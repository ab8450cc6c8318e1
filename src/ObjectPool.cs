/*
 * A pool of reusable objects: Init makes initSize of them with NewObject (or the type's own parameterless
 * constructor when no NewObject is given), Obtain hands one out and makes addSize more when none is free,
 * Free and FreeAll take them back. Each is reset with IReset when made and when taken back.
 */
using System.Collections.Generic;

public class ObjectPool<T> where T : IPoolable
{
	public delegate T NewObjectDelegate();
	public NewObjectDelegate NewObject;

	private int initSize;
	private int addSize;
	private List<T> freeObjects = new List<T>();
	private List<T> usedObjects = new List<T>();

	public ObjectPool(int initSize, int addSize)
	{
		this.initSize = initSize;
		this.addSize = addSize;
	}

	public void Init()
	{
		AddObjects(initSize);
	}

	private void AddObjects(int num)
	{
		for (int i = 0; i < num; i++)
		{
			T obj = NewObject != null ? NewObject() : System.Activator.CreateInstance<T>();
			obj.IReset();
			freeObjects.Add(obj);
		}
	}

	public T Obtain()
	{
		if (freeObjects.Count == 0)
		{
			AddObjects(addSize);
		}
		T obj = freeObjects[freeObjects.Count - 1];
		freeObjects.RemoveAt(freeObjects.Count - 1);
		usedObjects.Add(obj);
		return obj;
	}

	public void Free(T obj)
	{
		if (!usedObjects.Remove(obj))
		{
			return;
		}
		obj.IReset();
		freeObjects.Add(obj);
	}

	public void FreeAll()
	{
		while (usedObjects.Count > 0)
		{
			Free(usedObjects[usedObjects.Count - 1]);
		}
	}

	public int FreeSize()
	{
		return freeObjects.Count;
	}
}
