/*
 * Sizes a widget's first child collider, sprite and label to the Width and Height fields when it
 * wakes, also in the editor.
 */
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class RectangularComponent : MonoBehaviour
{
    private const int DefaultWidth = 200;
    private const int DefaultHeight = 28;

    public float Width = DefaultWidth;
    public float Height = DefaultHeight;

    private float _previousWidth;
    private float _previousHeight;
    
    public void Awake()
    {
        // Zero sizes fall back to 200 by 28, which also makes the first SetSize differ from the
        // zero previous size so that it is applied.
        if (Width == 0) { Width = DefaultWidth; }
        if (Height == 0) { Height = DefaultHeight; }
        SetSize(Width, Height);
    }

    public void Update()
    {
    }

    protected void SetSize(float width, float height)
    {
        if (width == _previousWidth && height == _previousHeight) { return; }
        
        _previousWidth = width;
        _previousHeight = height;
        
        var box = this.GetBehaviourInChildren<BoxCollider>();
        box.size = new Vector3(width, height, 0);
        // The collider's center sits at half the width, so for width 200 it spans x 0 to 200 from
        // the pivot.
        box.center = new Vector3(width/2, 0, 0);
        
        var sprite = this.GetBehaviourInChildren<UISprite>();
        sprite.width = (int) width;
        sprite.height = (int) height;

        var label = this.GetBehaviourInChildren<UILabel>();
        // The label is 6 narrower than the box, e.g. 194 for width 200.
        label.width = (int) width - 6;
    }

    protected ComponentType[] GetBehavioursInChildren<ComponentType>() where ComponentType : Component
    {
        return GetComponentsInChildren<ComponentType>(true);
    }

    protected ComponentType GetBehaviourInChildren<ComponentType>() where ComponentType : Component
    {
        // Inactive children count too, and First throws when no child has the component.
        return GetComponentsInChildren<ComponentType>(true).First();
    }
}
