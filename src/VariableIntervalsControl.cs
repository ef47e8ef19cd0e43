/*
 * View for the selected variable's intervals. It creates the model and shows either the interval
 * panel or a hidden-label in its place. It points the slider at the current interval and makes a
 * filler click select that interval as the playback range.
 */
using UnityEngine;

public class VariableIntervalsControl : MonoBehaviour
{
	public IntervalSliderControl IntervalSlider;
	public IntervalsListControl IntervalsList;
	public dfPanel IntervalsPanel;
	public dfLabel IntervalsHiddenLabel;

	private VariableIntervalsControlModel _viewModel;

	public void Awake()
	{
		// The slider stays fixed on the current interval; its begin and end thumbs are hidden and
		// it cannot be dragged to the edges.
		IntervalSlider.DisableDragToEdges = true;
		_viewModel = new VariableIntervalsControlModel();
		_viewModel.CurrentInterval.Changed += CurrentIntervalChanged;

		_viewModel.VariableIntervalsVisible.Changed += VariableIntervalsVisibleChanged;
		// Starts in the hidden state, because no connector is selected before the model reports
		// one.
		VariableIntervalsVisibleChanged(false);

		IntervalSlider.Filler.Click += IntervalFillerClicked;
		IntervalSlider.HideBeginEndThumbs = true;
		IntervalsList.SetMediator(_viewModel.ListMediator);
	}

	private void VariableIntervalsVisibleChanged(bool isVisible)
	{
		IntervalsPanel.IsVisible = isVisible;
		IntervalsHiddenLabel.IsVisible = !isVisible;
	}

	private void IntervalFillerClicked(dfControl control, dfMouseEventArgs mouseevent)
	{
		_viewModel.SelectCurrentInterval();
	}

	private void CurrentIntervalChanged(ObservableFloatInterval interval)
	{
		IntervalSlider.SetInterval(interval);
		// GetMoveInterval throws when the neighbouring intervals leave less than two beats of
		// room. With no interval under the playhead there is nothing to move.
		if (interval != null)
		{
			IntervalSlider.SetMoveInterval(_viewModel.GetMoveInterval());
		}
	}
}
