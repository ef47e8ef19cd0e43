/*
 * Base for brushes drawn by one prefab instance. It applies depth to the instance's material,
 * keeps the instance inactive from construction until UpdateBrushVisible shows it, and places it
 * at the model position on the fixed z of BrushZ. Dispose runs the base cleanup before destroying
 * the instance.
 */
using UnityEngine;

public abstract class PrefabBrushRenderer : BrushRenderer
{
    /// <summary>
    /// Fixed z for brush instances, which SmoothAirbrushRenderer also uses.
    /// </summary>
    public const float BrushZ = -0.1f;

    protected readonly GameObject _brushInstance;


    protected PrefabBrushRenderer(BrushModel brush, GameObject brushInstance)
        : base(brush)
    {
        _brushInstance = brushInstance;

        UpdateDepth();

        SetBrushInstanceActive(false);
    }

    public sealed override void UpdateDepth()
    {
        UpdateMaterialDepth(_brushInstance.renderer.material);
    }

    public override void Dispose()
    {
        base.Dispose();

        DisposePrefab(_brushInstance);
    }

    protected override void UpdateBrushVisible(bool visible)
    {
        SetBrushInstanceActive(visible);
    }

    void SetBrushInstanceActive(bool visible)
    {
        _brushInstance.SetActive(visible);
    }

    protected override void UpdateBrushPosition(Vector2D position)
    {
        _brushInstance.transform.localPosition = new Vector3(position.X, position.Y, BrushZ);
    }
}
