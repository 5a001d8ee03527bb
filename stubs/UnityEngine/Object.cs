// Stand-in for the Unity engine's UnityEngine.Object, as the plug-in sees it through Il2CppInterop.
// Nothing is ever unloaded here. Instantiate copies a GameObject's hierarchy as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// The base of every engine object: a name, and the statics that copy and find objects.
/// </summary>
public class Object
{
    string m_Name;

    public virtual string name
    {
        get => m_Name;
        set => m_Name = value;
    }

    /// <summary>
    /// Nothing is ever unloaded in this stand-in, so there is nothing to keep.
    /// </summary>
    public static void DontDestroyOnLoad(Object target)
    {
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        return GameObject.all.Select(gameObject => gameObject.GetComponent<T>()).FirstOrDefault(component => component != null);
    }

    /// <summary>
    /// Copies a GameObject and its children under parent. The copy's root is named
    /// "&lt;name&gt;(Clone)" and its children keep their names. Each component is copied field by
    /// field, except [NonSerialized] fields, and references to objects inside the copied hierarchy,
    /// also in lists and arrays, point at their copies.
    /// </summary>
    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        var copies = new Dictionary<Object, Object>();
        GameObject root = CopyHierarchy(original as GameObject, parent, copies);
        root.name += "(Clone)";
        foreach (var pair in copies.Where(copied => copied.Key is Component))
        {
            CopyFields(pair.Key, pair.Value, copies);
        }
        return root as T;
    }

    static GameObject CopyHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
    {
        var copy = new GameObject(original.name);
        copy.transform.SetParent(parent);
        copies[original] = copy;
        foreach (Component component in original.components)
        {
            copies[component] = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
        }
        foreach (Transform child in original.transform.children)
        {
            CopyHierarchy(child.gameObject, copy.transform, copies);
        }
        return copy;
    }

    static void CopyFields(object original, object copy, Dictionary<Object, Object> copies)
    {
        for (Type type = original.GetType(); type != null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsNotSerialized)
                {
                    field.SetValue(copy, CopyValue(field.GetValue(original), copies));
                }
            }
        }
    }

    /// <summary>
    /// Engine objects map to their copies, or stay as they are when outside the hierarchy. Lists,
    /// arrays and plain serialized classes are copied anew, as the engine serializes them.
    /// </summary>
    static object CopyValue(object value, Dictionary<Object, Object> copies)
    {
        switch (value)
        {
            case null or string or ValueType:
                return value;
            case Object target:
                return copies.TryGetValue(target, out Object copy) ? copy : target;
            case Array array:
                var copiedArray = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    copiedArray.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return copiedArray;
            case IList list:
                var copiedList = (IList)Activator.CreateInstance(list.GetType());
                foreach (object item in list)
                {
                    copiedList.Add(CopyValue(item, copies));
                }
                return copiedList;
            default:
                object copiedValue = Activator.CreateInstance(value.GetType());
                CopyFields(value, copiedValue, copies);
                return copiedValue;
        }
    }
}
