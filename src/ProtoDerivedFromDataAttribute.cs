using System;
using System.Reflection;
using ProtoBuf.Meta;

/// <summary>
/// Names the subtype tag a proto record has under its base; RegisterAll adds every tagged class
/// to protobuf-net's model, so a stream of ProtoData gives back the subtypes.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class ProtoDerivedFromDataAttribute : Attribute
{
	public readonly int tag;
	public readonly Type baseType;

	private static bool s_registered;

	public ProtoDerivedFromDataAttribute(int tag, Type baseType)
	{
		this.tag = tag;
		this.baseType = baseType;
	}

	public static void RegisterAll()
	{
		lock (typeof(ProtoDerivedFromDataAttribute))
		{
			if (s_registered)
			{
				return;
			}
			foreach (Type type in typeof(ProtoData).Assembly.GetTypes())
			{
				var attr = type.GetCustomAttribute<ProtoDerivedFromDataAttribute>();
				if (attr != null)
				{
					RuntimeTypeModel.Default[attr.baseType].AddSubType(attr.tag, type);
				}
			}
			s_registered = true;
		}
	}
}
