// Stand-in for Zenject (dependency injection for Unity): the interfaces, the [Inject] attribute and the factories the game uses.
using System;
using UnityEngine;

#pragma warning disable 0649 // [Inject] fields are set by reflection

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public interface IFactory<T>
    {
        T Create();
    }

    public interface IFactoryUntyped<T>
    {
        T Create(params object[] constructorArgs);
    }

    public interface IValidatableFactory
    {
        Type ConstructedType { get; }
        Type[] ProvidedTypes { get; }
    }

    /// <summary>
    /// Marks a constructor to use, or a field or property to fill after construction.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
    }

    public class ZenjectResolveException : Exception
    {
        public ZenjectResolveException(string message) : base(message)
        {
        }
    }

    public class Factory<T> : IFactory<T>
    {
        [Inject]
        DiContainer _container;

        public T Create()
        {
            return _container.Instantiate<T>();
        }
    }

    public class FactoryUntyped<T> : IFactoryUntyped<T>
    {
        [Inject]
        DiContainer _container;

        public T Create(params object[] constructorArgs)
        {
            return _container.Instantiate<T>(constructorArgs);
        }
    }

    /// <summary>
    /// Clones the injected prefab on every Create and returns its T component.
    /// </summary>
    public class GameObjectFactory<T> : IFactory<T> where T : Component
    {
        [Inject]
        DiContainer _container;

        [Inject]
        GameObject _prefab;

        public T Create()
        {
            return _container.InstantiatePrefabForComponent<T>(_prefab);
        }
    }
}
