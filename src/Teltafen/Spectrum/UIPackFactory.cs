/*
 * An IFactory that builds each value by calling an injected Func with the injected container; the
 * installer supplies a Func that instantiates SpectrumCacheTile.
 */
using System;
using UnityEngine;
using Zenject;

namespace Teltafen.Spectrum
{
	//Custom IFactory implementation for UI Prefabs
	public sealed class UIPackFactory<TValue> : IValidatableFactory, IFactory<TValue>
	{
		[Inject]
		DiContainer _container;

		[Inject]
		readonly Func<DiContainer, TValue> _method;


		#region IValidatable implementation

		public Type ConstructedType
		{
			get
			{
				return typeof(TValue);
			}
		}

		public Type[] ProvidedTypes
		{
			get
			{
				return new Type[] {  };
			}
		}

		#endregion

		#region IFactory implementation

		public TValue Create()
		{
			return _method(_container);
		}

		#endregion
	}
}
