/*
 * Contract for objects held by ObjectPool: a name, spawn and despawn hooks, activation, arguments
 * and teardown.
 */
using UnityEngine;

namespace BSKCore {
    public interface IPoolItem {
        string PName { get; set; }

        void PDestruct();

        void POnSpawned<T>(ObjectPool<T> pool);

        void POnDespawned<T>(ObjectPool<T> pool);

        void PSetActive(bool value);

        void PSetArg(params object[] args);

    }
}
