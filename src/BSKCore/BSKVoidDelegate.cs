/*
 * Groups the void delegate signatures used as callback types: none, a bool, BaseEventData, one or
 * two generic values, a GameObject, a Unity object, a params object array, or a string.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BSKCore
{
    public class BSKVoidDelegate
    {
        public delegate void WithBool(bool value);

        public delegate void WithEvent(BaseEventData data);

        public delegate void WithGeneric<T>(T value);

        public delegate void WithGeneric<T, K>(T t, K k);

        public delegate void WithGo(GameObject go);

        public delegate void WithObj(UnityEngine.Object obj);

        public delegate void WithParams(params object[] paramList);

        public delegate void WithString(string str);

        public delegate void WithVoid();
    }
}
