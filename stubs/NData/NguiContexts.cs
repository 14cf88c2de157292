// Stand-in for NData (the EZData binding library for NGUI): the root context component that the
// panels bind to, with the binding work done by path for the host (Call, Set, Get), and the item
// context component that item prefabs carry.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds the context that the objects below it bind to.
/// </summary>
public class NguiDataContext : MonoBehaviour
{
	private EZData.Context _context;

	public void SetContext(EZData.Context context)
	{
		_context = context;
	}

	public EZData.Context GetContext()
	{
		return _context;
	}
}

public class NguiRootContext : NguiDataContext
{
	/// <summary>
	/// What a bound button does: calls the public parameterless method the path ends in, e.g.
	/// "UIPacks.NextPacks".
	/// </summary>
	public void Call(string path)
	{
		string name;
		object target = Walk(path, out name);
		MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
		if (method == null)
			throw new InvalidOperationException("NData: no public parameterless method '" + name + "' in path '" + path + "'");
		method.Invoke(target, null);
	}

	/// <summary>
	/// What a bound toggle or input does: sets the public property the path ends in, e.g.
	/// "UIControls.GreenColor", from text (bool, int, float, string or enum).
	/// </summary>
	public void Set(string path, string value)
	{
		string name;
		object target = Walk(path, out name);
		PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
		if (property == null || !property.CanWrite)
			throw new InvalidOperationException("NData: no settable public property '" + name + "' in path '" + path + "'");

		Type type = property.PropertyType;
		object converted;
		if (type.IsEnum)
			converted = Enum.Parse(type, value, true);
		else
			converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		property.SetValue(target, converted);
	}

	/// <summary>
	/// The value of the public property or field the path ends in.
	/// </summary>
	public object Get(string path)
	{
		string name;
		object target = Walk(path, out name);
		return Member(target, name, path);
	}

	/// <summary>
	/// Follows every segment but the last from the held context; returns the object holding the
	/// last one, and its name.
	/// </summary>
	private object Walk(string path, out string last)
	{
		if (GetContext() == null)
			throw new InvalidOperationException("NData: no context set for path '" + path + "'");

		string[] segments = path.Split('.');
		object target = GetContext();
		for (int i = 0; i < segments.Length - 1; i++)
		{
			target = Member(target, segments[i], path);
			if (target == null)
				throw new InvalidOperationException("NData: '" + segments[i] + "' is null in path '" + path + "'");
		}
		last = segments[segments.Length - 1];
		return target;
	}

	private static object Member(object target, string name, string path)
	{
		Type type = target.GetType();
		PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
		if (property != null && property.CanRead)
			return property.GetValue(target);

		FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
		if (field != null)
			return field.GetValue(target);

		throw new InvalidOperationException("NData: no public property or field '" + name + "' in path '" + path + "'");
	}
}

/// <summary>
/// Carried by an item prefab (a pack or a level object); the item's context sets itself here.
/// </summary>
public class NguiItemDataContext : NguiDataContext
{
}
