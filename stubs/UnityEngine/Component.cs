// Stand-in for the Unity engine's components and transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// A part of a GameObject. Its name is the GameObject's name.
/// </summary>
public class Component : Object
{
    [NonSerialized]
    internal GameObject m_GameObject;

    public GameObject gameObject => m_GameObject;

    public Transform transform => m_GameObject.transform;

    public override string name
    {
        get => m_GameObject.name;
        set => m_GameObject.name = value;
    }

    public T GetComponent<T>()
    {
        return m_GameObject.GetComponent<T>();
    }
}

public class MonoBehaviour : Component
{
}

/// <summary>
/// The place of a GameObject in the hierarchy. Children stay in order, and SetParent appends the
/// child last.
/// </summary>
public class Transform : Component
{
    [NonSerialized]
    Transform m_Parent;
    [NonSerialized]
    internal readonly List<Transform> children = new List<Transform>();

    public Transform parent
    {
        get => m_Parent;
        set => SetParent(value);
    }

    public Transform parentInternal
    {
        get => m_Parent;
        set => SetParent(value);
    }

    public int childCount => children.Count;

    public Transform GetChild(int index)
    {
        return children[index];
    }

    public void SetParent(Transform parent)
    {
        SetParent(parent, true);
    }

    /// <summary>
    /// Nothing here has a position in the world, so worldPositionStays changes nothing.
    /// </summary>
    public void SetParent(Transform parent, bool worldPositionStays)
    {
        m_Parent?.children.Remove(this);
        m_Parent = parent;
        parent?.children.Add(this);
    }
}

public class RectTransform : Transform
{
    public Vector2 anchorMin;
    public Vector2 anchorMax;
}

public struct Vector2
{
    public float x;
    public float y;
}
