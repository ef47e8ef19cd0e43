/// <summary>
/// Sits between a slider and a float connector. It maps the slider's raw position to a presentation
/// value and keeps a current presentation range inside a maximum one. It raises an event when
/// either the raw value or the variable value changes.
/// </summary>
public interface ISliderMediator {
	event Notification<float> SliderRawValueChanged;
	event Notification<float> VariableValueChanged;

	float CurrentIntervalBeginPresentation { get; set; }
	float CurrentIntervalEndPresentation { get; set; }
	float PresentationValue { get; set; }
	float SliderPosition { get; set; }

	FloatConnector GetConnector();
	IFloatInterval GetMaxPresentationInterval();
	IFloatInterval GetCurrentPresentationInterval();
	bool GetMaxIntervalContains(float presentationValue);
	bool IsValueOutsideCurrentRange();
	void UpdateCurrentPresentationRange(float presentationMin, float presentationMax);
	void UpdateCurrentRawRange();
	void Release();
}
