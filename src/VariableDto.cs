/*
 * Abstract data form of a variable; subclasses turn it back into a variable with ToVariable. Only
 * a progress transform that is not the default is written into Transform.
 */
using UnityEngine;

public abstract class VariableDto {
    public ProgressTransformDto Transform;
    public const float DefaultFrequency = 30.0f;

    public abstract IVariable ToVariable ();

    protected void SerializeTransform (IVariable variable) {
        if (!variable.ProgressTransform.IsDefault()) {
            Transform = variable.ProgressTransform.Serialize();
        }
    }

    /// <summary>
    /// A missing Transform, which is how a default transform is written, reads back as a new
    /// LinearProgressTransform.
    /// </summary>
    protected void DeserializeTransform (IVariable variable) {
        if (Transform != null) {
            variable.ProgressTransform = Transform.ToTransform();
        } else {
            variable.ProgressTransform = new LinearProgressTransform();
        }
    }
}
