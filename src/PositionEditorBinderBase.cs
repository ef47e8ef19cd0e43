/// <summary>
/// Shared part of editors that record a position from two sliders. Initialize feeds the recorder
/// from the mouse input source. BeginEdit subscribes to raw value changes on whatever mediators the
/// subclass put on SliderX and SliderY, so those must exist before editing; EndEdit unsubscribes.
/// Each slider change goes to the recorder, and the matching connector's composite is refreshed at
/// the current beat. The recording interval comes from the edit target.
/// </summary>
public abstract class PositionEditorBinderBase<RecorderType> : VariableEditorBinderBase where RecorderType : PositionRecorder, new() {

    public DfGuiMouseInputSource MouseInputSource;
	public VariableSliderControl SliderX;
	public VariableSliderControl SliderY;

	protected readonly RecorderType _recorder = new RecorderType();

	protected override IVariableRecorderBase GetRecorder() {
		return _recorder;
	}

	protected override ISliderControl[] RequireSliders() {
		return new ISliderControl[] { SliderX, SliderY };
	}

	public override void Initialize() {
		base.Initialize();
		_recorder.Source = this.MouseInputSource;
	}

	public override void BeginEdit(bool constantMode) {
		base.BeginEdit(constantMode);
		SliderX.Mediator.SliderRawValueChanged += SliderXValueChanged;
		SliderY.Mediator.SliderRawValueChanged += SliderYValueChanged;
	}

	public override void EndEdit() {
		base.EndEdit();
		SliderX.Mediator.SliderRawValueChanged -= SliderXValueChanged;
		SliderY.Mediator.SliderRawValueChanged -= SliderYValueChanged;
	}

	protected void SliderXValueChanged(float x) {
		_recorder.SetPositionX(x);
		GetXConnector().Composite.RefreshCurrentValue(CurrentBeats);
	}

	protected void SliderYValueChanged(float y) {
		_recorder.SetPositionY(y);
		GetYConnector().Composite.RefreshCurrentValue(CurrentBeats);
	}

	protected sealed override IFloatInterval GetRecordingInterval() {
		return EditTarget.GetRecordingInterval();
	}

	protected abstract FloatConnector GetXConnector();
	protected abstract FloatConnector GetYConnector();
}
