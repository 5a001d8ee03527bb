// Stand-in for the Unity engine's UnityEngine.Events: an event that calls its listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();

/// <summary>
/// Listeners added at run time are not serialized, so a copied event starts with none.
/// </summary>
public class UnityEvent
{
    [NonSerialized]
    readonly List<UnityAction> m_Calls = new List<UnityAction>();

    public void AddListener(UnityAction call)
    {
        m_Calls.Add(call);
    }

    public void Invoke()
    {
        foreach (UnityAction call in m_Calls)
        {
            call();
        }
    }
}
