/// <summary>
/// Button that selects the edit target named EditTargetName in the group named GroupName on the
/// current track. It highlights while the current target matches both names, and it subscribes in
/// its own Awake rather than deriving from SelectConnectorButtonBase.
/// </summary>
public class SelectPositionEditorButton : SelectEditorButton {
    public string GroupName;
    public string EditTargetName;

    public override void Awake () {
        base.Awake();
        EditTargetManager.EditTarget.Changed += UpdateHighlighted;
    }

    private void UpdateHighlighted (InputEditTarget editTarget) {
        if (editTarget == null) {
            SetButtonState(false);
        } else {
            SetButtonState(editTarget.GetName() == EditTargetName && editTarget.Owner.GetName() == GroupName);
        }
    }

    protected override void ButtonClicked () {
        var group = TrackPlayer.Instance.Track.GetGroupByName(GroupName);
        EditTargetManager.EditTarget.Value = group.GetEditTargetByName(EditTargetName);
    }
}
