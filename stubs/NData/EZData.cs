// Stand-in for NData (the EZData binding library for NGUI): the context base class, the
// observable property and the variable context that the game's view models declare.
using System;
using System.Collections.Generic;

namespace EZData
{
	/// <summary>
	/// Base of every bound view model.
	/// </summary>
	public class Context
	{
	}

	/// <summary>
	/// A bound value; OnChange is raised when SetValue changes it.
	/// </summary>
	public class Property<T>
	{
		private T _value;

		public event Action OnChange;

		public T GetValue()
		{
			return _value;
		}

		public void SetValue(T value)
		{
			if (EqualityComparer<T>.Default.Equals(_value, value))
				return;

			_value = value;
			if (OnChange != null)
				OnChange();
		}
	}

	/// <summary>
	/// Holds a nested context that bindings reach through Value.
	/// </summary>
	public class VariableContext<T>
	{
		public VariableContext(T value)
		{
			Value = value;
		}

		public T Value { get; set; }
	}
}
