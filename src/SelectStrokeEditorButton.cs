/*
 * Button that selects the selected brush's stroke edit target. It highlights whenever the current
 * target is any StrokeEditTarget, whichever brush owns it.
 */
using UnityEngine;

public class SelectStrokeEditorButton : SelectEditorButton {

    public override void Awake () {
        base.Awake();
        EditTargetManager.EditTarget.Changed += EditTargetChanged;
    }

    private void EditTargetChanged (InputEditTarget value) {
        SetButtonState(value is StrokeEditTarget);
    }

    protected override void ButtonClicked () {
        // Needs a selected brush, since its stroke target is read directly.
        var selectedBrush = SelectionManager.Instance.SelectedBrush.Value;
        EditTargetManager.EditTarget.Value = selectedBrush.StrokeEditTarget;
    }

}
