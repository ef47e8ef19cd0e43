/// <summary>
/// Accepts a brush name unless a variable group other than the selected brush's own already uses
/// it.
/// </summary>
public class BrushNameValidator : IInputValidator<string> {
	public bool Validate(string value)
	{
		var selectedBrush = SelectionManager.Instance.SelectedBrush.Value;
		return TrackPlayer.Instance.Track.VariableGroups.None(variableGroup => (variableGroup != selectedBrush.Group) &&
		                                                       variableGroup.Name == value);
	}
}
