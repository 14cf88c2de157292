using System;
using System.Collections.Generic;

namespace Teltafen
{
	/// <summary>
	/// A typed event bus: handlers registered for an argument type receive every Invoke with that
	/// type.
	/// </summary>
	public static class GameEvents
	{
		private static readonly Dictionary<Type, Delegate> Handlers = new Dictionary<Type, Delegate>();

		public static void Register<T>(EventHandler<T> handler)
		{
			Delegate existing;
			Handlers.TryGetValue(typeof(T), out existing);
			Handlers[typeof(T)] = Delegate.Combine(existing, handler);
		}

		public static void Invoke<T>(object sender, T args)
		{
			Delegate handler;
			if (Handlers.TryGetValue(typeof(T), out handler))
			{
				((EventHandler<T>)handler)(sender, args);
			}
		}
	}
}
