// Stand-in for UnityEngine's attributes (the engine is not rebuilt): [SerializeField] marks a non-public field
// that scenes, prefabs and Instantiate fill and copy like a public one.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
