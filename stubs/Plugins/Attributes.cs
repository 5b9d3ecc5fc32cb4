// Stand-in for Unity 4's Flash-export attributes NotRenamed and NotConverted (markers only).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class NotRenamedAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.All)]
	public sealed class NotConvertedAttribute : Attribute { }
}
