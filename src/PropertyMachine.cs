/*
 * Runs the timed effects (properties) of one owner: AddProperty enters a property (again, if it
 * is running, which restarts it) and Update executes every property added, each of which exits
 * when its time is up. Init forgets them all.
 */
using System.Collections.Generic;

public class PropertyMachine<T>
{
	private T owner;
	private List<Property<T>> properties = new List<Property<T>>();

	public PropertyMachine(T owner)
	{
		this.owner = owner;
	}

	public void Init()
	{
		properties.Clear();
	}

	public void AddProperty(Property<T> property)
	{
		if (!properties.Contains(property))
		{
			properties.Add(property);
		}
		property.Enter(owner);
	}

	public void Update()
	{
		foreach (Property<T> property in properties.ToArray())
		{
			property.Execute(owner);
		}
	}
}
