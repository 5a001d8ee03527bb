// Stand-in for the Unity engine's GameObject: a named object with components and a transform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Every GameObject here is a UI object, so its transform is a RectTransform. Every object made
/// stays live, since nothing is ever destroyed.
/// </summary>
public class GameObject : Object
{
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = (Transform)AddComponent(typeof(RectTransform));
        all.Add(this);
    }

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    public T AddComponent<T>() where T : Component
    {
        return (T)AddComponent(typeof(T));
    }

    internal Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.m_GameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// Returns the first live object of that name, or null.
    /// </summary>
    public static GameObject Find(string name)
    {
        return all.FirstOrDefault(gameObject => gameObject.name == name);
    }
}
