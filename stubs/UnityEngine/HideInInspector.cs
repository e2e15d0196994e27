// Stand-in for UnityEngine.HideInInspector: a serialized field the Inspector does not show.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
