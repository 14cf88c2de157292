// Stand-in for Zenject (dependency injection for Unity): a small reflection container with bindings, constructor and [Inject] member injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityObject = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer
    {
        readonly Dictionary<Type, List<Func<object>>> _bindings = new Dictionary<Type, List<Func<object>>>();
        readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();

        public DiContainer()
        {
            AddBinding(typeof(DiContainer), () => this);
        }

        public Binder<T> Bind<T>()
        {
            return new Binder<T>(this);
        }

        internal void AddBinding(Type contract, Func<object> provider)
        {
            List<Func<object>> providers;
            if (!_bindings.TryGetValue(contract, out providers))
            {
                providers = new List<Func<object>>();
                _bindings[contract] = providers;
            }
            providers.Add(provider);
        }

        internal object Single(Type concrete)
        {
            object instance;
            if (!_singles.TryGetValue(concrete, out instance))
            {
                instance = Instantiate(concrete);
                _singles[concrete] = instance;
            }
            return instance;
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            object result;
            if (!TryResolve(type, out result))
            {
                throw new ZenjectResolveException("Unable to resolve type '" + type + "': it has no binding");
            }
            return result;
        }

        public List<T> ResolveAll<T>()
        {
            List<T> results = new List<T>();
            List<Func<object>> providers;
            if (_bindings.TryGetValue(typeof(T), out providers))
            {
                foreach (Func<object> provider in providers)
                {
                    results.Add((T)provider());
                }
            }
            return results;
        }

        bool TryResolve(Type type, out object result)
        {
            List<Func<object>> providers;
            bool found = _bindings.TryGetValue(type, out providers);
            // When a contract has several bindings this stub returns the last one, whereas Zenject
            // throws a ZenjectResolveException for multiple matches when only one is asked for.
            result = found ? providers[providers.Count - 1]() : null;
            return found;
        }

        public T Instantiate<T>(params object[] extraArgs)
        {
            return (T)Instantiate(typeof(T), extraArgs);
        }

        /// <summary>
        /// Builds the type by its [Inject] constructor (else the public one with most parameters),
        /// then fills its [Inject] members. Extra arguments are matched by type, each used once.
        /// </summary>
        public object Instantiate(Type type, params object[] extraArgs)
        {
            ConstructorInfo chosen = type.GetConstructors()
                .OrderByDescending(c => c.IsDefined(typeof(InjectAttribute), true))
                .ThenByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (chosen == null || type.IsAbstract)
            {
                throw new ZenjectResolveException("Unable to instantiate type '" + type + "': it has no public constructor or is abstract");
            }

            List<object> unused = new List<object>(extraArgs);
            ParameterInfo[] parameters = chosen.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo parameter = parameters[i];
                if (!TryFill(parameter.ParameterType, unused, out args[i]))
                {
                    if (!parameter.HasDefaultValue)
                    {
                        throw new ZenjectResolveException("Unable to resolve parameter '" + parameter.Name + "' of type '"
                            + parameter.ParameterType + "' while building '" + type + "'");
                    }
                    args[i] = parameter.DefaultValue;
                }
            }

            object instance = chosen.Invoke(args);
            InjectMembers(instance, unused);
            return instance;
        }

        public void Inject(object target, params object[] extraArgs)
        {
            InjectMembers(target, new List<object>(extraArgs));
        }

        void InjectMembers(object target, List<object> unused)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    if (field.IsDefined(typeof(InjectAttribute), true))
                    {
                        field.SetValue(target, FillMember(target, field.Name, field.FieldType, unused));
                    }
                }
                foreach (PropertyInfo property in type.GetProperties(flags))
                {
                    if (property.IsDefined(typeof(InjectAttribute), true) && property.GetSetMethod(true) != null)
                    {
                        property.SetValue(target, FillMember(target, property.Name, property.PropertyType, unused));
                    }
                }
            }
        }

        object FillMember(object target, string name, Type memberType, List<object> unused)
        {
            object value;
            if (!TryFill(memberType, unused, out value))
            {
                throw new ZenjectResolveException("Unable to resolve member '" + name + "' of type '" + memberType
                    + "' while injecting '" + target.GetType() + "'");
            }
            return value;
        }

        bool TryFill(Type wanted, List<object> unused, out object value)
        {
            int index = unused.FindIndex(arg => wanted.IsInstanceOfType(arg));
            if (index >= 0)
            {
                value = unused[index];
                unused.RemoveAt(index);
                return true;
            }
            return TryResolve(wanted, out value);
        }

        public GameObject InstantiatePrefab(GameObject prefab)
        {
            return InstantiatePrefab(prefab, new object[0]);
        }

        GameObject InstantiatePrefab(GameObject prefab, object[] extraArgs)
        {
            GameObject clone = (GameObject)UnityObject.Instantiate(prefab);
            foreach (MonoBehaviour behaviour in clone.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Inject(behaviour, extraArgs);
            }
            return clone;
        }

        public T InstantiatePrefabForComponent<T>(GameObject prefab, params object[] extraArgs)
        {
            return InstantiatePrefab(prefab, extraArgs).GetComponentInChildren<T>(true);
        }
    }

    public class Binder<T>
    {
        readonly DiContainer _container;

        internal Binder(DiContainer container)
        {
            _container = container;
        }

        public void ToSingle()
        {
            ToSingle<T>();
        }

        /// <summary>
        /// One instance per concrete type, shared by every contract bound to it.
        /// </summary>
        public void ToSingle<TConcrete>() where TConcrete : T
        {
            _container.AddBinding(typeof(T), () => _container.Single(typeof(TConcrete)));
        }

        public void ToInstance(T instance)
        {
            _container.AddBinding(typeof(T), () => instance);
        }

        public void ToTransient()
        {
            ToTransient<T>();
        }

        public void ToTransient<TConcrete>() where TConcrete : T
        {
            _container.AddBinding(typeof(T), () => _container.Instantiate(typeof(TConcrete)));
        }

        public void ToTransientPrefab(GameObject prefab)
        {
            _container.AddBinding(typeof(T), () => _container.InstantiatePrefabForComponent<T>(prefab));
        }

        public void ToMethod(Func<DiContainer, T> method)
        {
            _container.AddBinding(typeof(T), () => method(_container));
        }
    }
}
