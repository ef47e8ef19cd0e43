/*
 * Button that selects a connector named ConnectorName in the selected brush's group. It stays
 * highlighted only while that connector, owned by that same group, is the current edit target.
 */
using UnityEngine;

[RequireComponent(typeof(dfButton))]
public class SelectBrushConnectorButton : SelectConnectorButtonBase {
    public string ConnectorName;

    protected static SelectionManager SelectionManager {
        get { return SelectionManager.Instance; }
    }
    static BrushModel SelectedBrush {
        get { return SelectionManager.SelectedBrush.Value; }
    }

    protected override void EditTargetChanged (InputEditTarget editTarget) {
        // With no selected brush or no edit target, the button is always off.
        if (SelectedBrush == null || editTarget == null) {
            SetButtonState(false);
        }else {
            SetButtonState(editTarget.Owner == SelectedBrush.Group &&
                           editTarget.GetName() == ConnectorName);
        }
    }

    protected override void ButtonClicked () {
        // Looks the connector up by name in the selected brush's group, so it needs a brush to be
        // selected.
        SelectEditorButton.EditTarget  = SelectedBrush.Group.GetEditTargetByName(ConnectorName);
    }
}
