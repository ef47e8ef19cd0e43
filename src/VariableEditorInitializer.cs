/*
 * On Awake, activates this object and all its descendants, then looks up components for every
 * sub-panel below it before initializing them.
 */
using UnityEngine;

public class VariableEditorInitializer : SubViewInitializer
{
    public GameObject VariableEditorsRoot;

    public void Awake()
    {
        EnableRecursively(gameObject, true);

        LoadChildPanels();
        RequireComponentsChildPanels();
        InitializeChildPanels();
    }

    private static void EnableRecursively(GameObject gameObject, bool isActive)
    {
        gameObject.SetActive(isActive);
        for (var i = 0; i < gameObject.transform.childCount; i++)
        {
            EnableRecursively(gameObject.transform.GetChild(i).gameObject, isActive);
        }
    }
}
