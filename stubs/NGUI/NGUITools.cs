// Stand-in for NGUI: NGUITools.
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        // This only reparents, where NGUI also resets the local position, rotation, scale and
        // layer.
        var child = (GameObject)Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        return child;
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}
