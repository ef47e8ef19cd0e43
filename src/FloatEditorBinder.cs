/// <summary>
/// Binds a float variable to one slider. Showing a variable hands the slider the connector's
/// mediator; during an edit, each raw slider change goes to the recorder and refreshes the edited
/// variable.
/// </summary>
public class FloatEditorBinder : RecorderEditorBinder<FloatConnector, FloatRecorder>
{
	public VariableSliderControl Slider;

	protected override ISliderControl[] RequireSliders()
	{
		return new ISliderControl[]
		{
			Slider
		};
	}

	protected override void BeginShowVariable()
	{
		Slider.Mediator = ActiveConnector.GetMediator();
	}

	public override void BeginEdit(bool constantMode)
	{
		base.BeginEdit(constantMode);
		Slider.Mediator.SliderRawValueChanged += SliderValueChanged;
	}

	public override void EndEdit()
	{
		base.EndEdit();
		Slider.Mediator.SliderRawValueChanged -= SliderValueChanged;
	}

	private void SliderValueChanged(float value)
	{
		_recorder.SetCurrentValue(value);
		RefreshEditVariable();
	}
}
