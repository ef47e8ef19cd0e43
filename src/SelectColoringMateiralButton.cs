/// <summary>
/// Button that selects the current track's output edit target, and stays highlighted while the
/// current target is that same object by reference.
/// </summary>
public class SelectColoringMateiralButton : SelectConnectorButtonBase {

	protected override void EditTargetChanged (InputEditTarget editTarget) {
        SetButtonState(editTarget == OutputMaterialEditTarget);
	}

    static ConnectorEditTarget OutputMaterialEditTarget {
        get { return TrackPlayer.Instance.Track.OutputEditTarget;}
    }

    protected override void ButtonClicked () {
        SelectEditorButton.EditTarget  = OutputMaterialEditTarget;
	}
}
