/// <summary>
/// Button that selects the current track's feedback edit target, and stays highlighted while the
/// current target is that same object by reference.
/// </summary>
public class SelectFeedbackMateiralButton : SelectConnectorButtonBase {

	protected override void EditTargetChanged (InputEditTarget editTarget) {
        SetButtonState(editTarget == FeedbackMaterialEditTarget);
	}

    static ConnectorEditTarget FeedbackMaterialEditTarget {
        get { return TrackPlayer.Instance.Track.FeedbackEditTarget;}
    }

    protected override void ButtonClicked () {
        SelectEditorButton.EditTarget  = FeedbackMaterialEditTarget;
	}
}
