/*
 * Static helpers that create a named GameObject carrying one component, and that destroy or
 * dispose an object only when it is non-null.
 */
using System;
using UnityEngine;

public class ResourceLib
{
    /// <summary>
    /// Returns false and leaves managerObj untouched if it is already set. Also returns false if
    /// AddComponent yields null.
    /// </summary>
    public static bool CreateManager<T> (ref GameObject managerObj, string name) where T : Component
    {
        if (managerObj != null)
            return false;

        managerObj = new GameObject(name);
        if (managerObj != null)
        {
            Component newComponent = managerObj.AddComponent<T>();
            if (newComponent == null)
            {
                return false;
            }
        }

        return true;
    }

    public static void SafeDestroy(ref GameObject gameObj)
    {
        if (gameObj != null)
		{
            UnityEngine.Object.Destroy(gameObj);
		}
    }

    public static void SafeDispose<T>(ref T obj) where T : IDisposable
    {
        if (obj != null)
            obj.Dispose();
    }
}
