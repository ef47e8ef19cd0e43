/*
 * Button that selects the edit target named ConnectorName in the group named GroupName on the
 * current track, highlighting while the current target matches both names.
 */
using UnityEngine;

[RequireComponent (typeof(dfButton))]
public class SelectConnectorButton : SelectConnectorButtonBase {
    public string GroupName;
    public string ConnectorName;

    protected override void EditTargetChanged (InputEditTarget editTarget) {
        // Matches by name and owner group name, not by object reference.
        SetButtonState(editTarget != null &&
                       editTarget.GetName() == ConnectorName &&
                       editTarget.Owner.GetName() == GroupName);
    }

    protected override void ButtonClicked () {
        // Looks up the group and then the target on the current track at each click.
        var editTarget = SelectEditorButton.Track.GetGroupByName(GroupName).GetEditTargetByName(ConnectorName);
        SelectEditorButton.EditTarget = editTarget;
    }
}
