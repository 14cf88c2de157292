// Stand-in for Zenject (dependency injection for Unity): the installer base and the scene composition root that runs the game's objects.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject]
        protected DiContainer Container;

        public abstract void InstallBindings();
    }

    /// <summary>
    /// Runs the installers, initializes every IInitializable, ticks every ITickable each frame
    /// and disposes every IDisposable when the application quits.
    /// </summary>
    public class CompositionRoot : MonoBehaviour
    {
        public MonoInstaller[] Installers;

        List<ITickable> _tickables = new List<ITickable>();
        bool _disposed;

        public DiContainer Container
        {
            get;
            private set;
        }

        void Awake()
        {
            Container = new DiContainer();
            foreach (MonoInstaller installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }

            // ResolveAll builds every initializable before the first Initialize runs.
            foreach (IInitializable initializable in Container.ResolveAll<IInitializable>())
            {
                initializable.Initialize();
            }
            _tickables = Container.ResolveAll<ITickable>();
        }

        void Update()
        {
            foreach (ITickable tickable in _tickables)
            {
                tickable.Tick();
            }
        }

        void OnApplicationQuit()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            List<IDisposable> done = new List<IDisposable>();
            foreach (IDisposable disposable in Container.ResolveAll<IDisposable>())
            {
                if (!done.Exists(d => ReferenceEquals(d, disposable)))
                {
                    done.Add(disposable);
                    disposable.Dispose();
                }
            }
        }
    }
}
