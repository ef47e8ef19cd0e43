/*
 * Links the playback range, the playhead, the selected connector and the intervals between its
 * variables. The playhead position picks CurrentInterval, which feeds the list selection; a user
 * list selection sets the playback interval. Edits to the current interval's begin or end move the
 * matching variable in the composite. Three flags break the loops between these updates, each set
 * around a write whose echo would otherwise trigger the opposite update.
 */
using System;
using UnityEngine;

public class VariableIntervalsControlModel
{
	public readonly VariableIntervalsController IntervalsController = new VariableIntervalsController();

	public readonly Observable<ObservableFloatInterval> CurrentInterval = new ObservableReference<ObservableFloatInterval>();
	public readonly VariableListMediator ListMediator = new VariableListMediator();
	public readonly Observable<ObservableFloatInterval> ListSelection = new ObservableReference<ObservableFloatInterval>();

	public readonly BoolObservable VariableIntervalsVisible = new BoolObservable();

	private static float TrackLength { get { return TrackPlayer.Instance.Track.Metadata.LengthBeats.Value; } }

	private static IConnector SelectedConnector { get { return SelectionManager.SelectedConnector.Value; } }

	private static IComposite Composite { get { return SelectedConnector.Composite; } }

	private static ProgressProvider ProgressProvider { get { return ProgressProvider.Instance; } }

	private static SelectionManager SelectionManager { get { return SelectionManager.Instance; } }

	private static ObservableFloatInterval PlaybackInterval { get { return ProgressProvider.PlaybackInterval; } }

	private bool _suppressUpdatePlaybackInterval;
	private bool _suppressUpdateCurrentInterval;
	private bool _suppressVariableIntervalChanged;

	public VariableIntervalsControlModel()
	{
		// The list shows the controller's ordered intervals, so it follows loads, splits and
		// removals.
		ListMediator.SetSourceCollection(IntervalsController.Intervals);
		ListMediator.SetSelectionObservable(ListSelection);		// send the selection from the list to the manager
		ListSelection.Changed += ListSelectionChanged;		// update current interval to match the list selection

		CurrentInterval.Changed += CurrentIntervalChanged;
		CurrentInterval.Changing += CurrentIntervalChanging;

		// Changing undoes the composite subscriptions that Changed set up for the connector passed
		// to it.
		SelectionManager.SelectedConnector.Changed += SelectedConnectorChanged;
		SelectionManager.SelectedConnector.Changing += SelectedConnectorChanging;

		ProgressProvider.PlaybackInterval.Changed += PlaybackIntervalChanged;

		ProgressProvider.ProgressChanged += ProgressChanged;
		ProgressProvider.ActiveIndex.Changed += ActiveIndexChanged;
	}

	private void ActiveIndexChanged(int value)
	{
	}

	private void ProgressChanged()
	{
		UpdateCurrentInterval();
	}

	private void SelectedConnectorChanged(IConnector connector)
	{
		// The interval panel is visible exactly when some connector is selected.
		VariableIntervalsVisible.Value = connector != null;
		if (connector != null)
		{
			IntervalsController.SetComposite(connector.Composite);

			connector.Composite.VariableAdded += VariableAdded;
			connector.Composite.VariableRemoved += VariableRemoved;
            UpdateCurrentInterval();
		}
	}

	private void SelectedConnectorChanging(IConnector connector)
	{
		// The controller drops its composite even when there was no previous connector.
		IntervalsController.SetComposite(null);
		if (connector == null)
		{
			return;
		}
		connector.Composite.VariableAdded -= VariableAdded;
		connector.Composite.VariableRemoved -= VariableRemoved;
	}

	private void VariableAdded(IVariable variable)
	{
		// note: this update here is a bit redundant, but serves to keep the visualization updated in the game world.
		// a smarter way would be to update only the added variable.
		UpdateCurrentInterval();
	}

	private void VariableRemoved(IVariable variable, float position)
	{
		// note: this update here is a bit redundant, but serves to keep the visualization updated in the game world.
		// a smarter way would be to update only the removed variable.
		UpdateCurrentInterval();
	}

	private void CurrentIntervalChanged(ObservableFloatInterval interval)
	{
		// Handlers move with the current interval; CurrentIntervalChanging removes them from the
		// one being replaced. Null means no interval lies under the playhead.
		if (interval != null)
		{
			interval.Begin.Changed += VariableBeginChanged;
			interval.End.Changed += VariableEndChanged;
		}

		// The flag stops a playhead-driven selection from being treated as a user pick that would
		// reset the playback interval.
		_suppressUpdatePlaybackInterval = true;
		ListSelection.Value = interval;
		_suppressUpdatePlaybackInterval = false;
	}

	private void CurrentIntervalChanging(ObservableFloatInterval interval)
	{
		if (interval != null)
		{
			interval.Begin.Changed -= VariableBeginChanged;
			interval.End.Changed -= VariableEndChanged;
		}
	}

	// update playback interval from the list selection
	private void ListSelectionChanged(ObservableFloatInterval interval)
	{
		if (_suppressUpdatePlaybackInterval)
		{
			return;
		}
		ProgressProvider.PlaybackInterval.Update(interval);
	}

	private void VariableBeginChanged(float begin)
	{
		if (_suppressVariableIntervalChanged || SelectedConnector == null)
		{
			return;
		}

		// The variable is found by exact equality between an interval's begin and the new begin,
		// then moved to that position.
		Composite.MoveVariable(IntervalsController.GetVariableByBeginPosition(begin), begin);

		// The playback range is pulled along only when the begin moves past its start, and it
		// keeps at least one beat. For example, range 8–20 with begin 12 gives 12–20; begin 19.5
		// gives 19.5–20.5.
		if (begin > PlaybackInterval.Begin.Value)
		{
			float intervalLength = Mathf.Max(1, PlaybackInterval.End.Value - begin);
			float intervalEnd = begin + intervalLength;

			// The flag stops the playback interval update from picking a different current
			// interval in the middle of this edit.
			_suppressUpdateCurrentInterval = true;
			PlaybackInterval.Update(begin, intervalEnd);
			_suppressUpdateCurrentInterval = false;
		}

	}

	private void VariableEndChanged(float end)
	{
		// The controller sets SuppressMoveVariable while splitting an interval, so that end change
		// is not taken as a move.
		if (_suppressVariableIntervalChanged || IntervalsController.SuppressMoveVariable)
		{
			return;
		}

		// The variable to move is the one starting the next interval, whose position coincides
		// with this end.
		IVariable variable = IntervalsController.GetNextVariableByEndPosition(end);

		// An end at the track length, or with no following interval, has no variable to move.
		if (end < TrackLength && variable != null)
		{
			Composite.MoveVariable(variable, end);
		}
	}

	private void PlaybackIntervalChanged()
	{
		// Begin or end changes fired while the current interval is picked again are not treated as
		// user edits.
		_suppressVariableIntervalChanged = true;
		UpdateCurrentInterval();
		_suppressVariableIntervalChanged = false;
	}

	private void UpdateCurrentInterval()
	{
		// Does nothing without a selection, or while a begin edit is moving the playback range.
		if (SelectedConnector == null || _suppressUpdateCurrentInterval)
		{
			return;
		}

		float beats = TimeConverter.IndexToBeats(ProgressProvider.GetActiveIndex());
		// The interval containing the playhead in beats becomes current; this is null when none
		// contains it.
		CurrentInterval.Value = IntervalsController.GetIntervalAt(beats);
	}

	public void SelectCurrentInterval()
	{
		PlaybackInterval.Update(CurrentInterval.Value);
	}

	public IFloatInterval GetMoveInterval()
	{
		// CurrentInterval must not be null here, since its neighbours are read directly.
		var current = CurrentInterval.Value;
		var previous = current.PreviousInterval;
		var next = current.NextInterval;
		var margin = 1f;
		var beginLimit = margin;
		// With one beat of margin on each side: neighbours beginning at 8 and ending at 32 give
		// 9–31, and no neighbours in a 64-beat track give 1–63.
		var endLimit = TrackLength - margin;

		if (previous != null)
		{
			beginLimit = previous.GetBegin() + margin;
		}
		if (next != null)
		{
			endLimit = next.GetEnd() - margin;
		}

		if (beginLimit < endLimit)
		{
			return new FloatInterval(beginLimit, endLimit);
		}
		else
		{
			throw new InvalidOperationException("Negative move interval: begin " + beginLimit + ", end " + endLimit);
		}
	}
}
