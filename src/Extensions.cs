using UnityEngine;

/// <summary>
/// Extension methods shared by the UI scripts.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// The RectTransform of the component's transform (null if it is a plain Transform).
    /// </summary>
    public static RectTransform rectTransform(this Component component)
    {
        return component.transform as RectTransform;
    }

    /// <summary>
    /// Destroys every child at once with DestroyImmediate, so it also works in the editor.
    /// </summary>
    public static void RemoveAllChildOnEditor(this Transform transform)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(transform.GetChild(i).gameObject);
        }
    }
}
