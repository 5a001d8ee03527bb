// Stand-in for the Unity engine's UnityEngine.UI: a button and a vertical layout group.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Button : MonoBehaviour
{
    public bool interactable = true;
    public UnityEvent onClick = new UnityEvent();
}

public class VerticalLayoutGroup : MonoBehaviour
{
    public float spacing;

    /// <summary>
    /// The RectTransforms of the group's children, in order.
    /// </summary>
    public List<RectTransform> m_RectChildren => transform.children.OfType<RectTransform>().ToList();
}
