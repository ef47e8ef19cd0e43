/*
 * Divides the track at a composite's variable positions into intervals ordered by begin, each
 * mapped to the variable at its begin. Setting a composite rebuilds the list and follows its
 * events: an added variable splits the interval it falls in, and a removed one detaches and drops
 * the interval found at its position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class VariableIntervalsController
{
	public readonly OrderedList<ObservableFloatInterval> Intervals = new OrderedList<ObservableFloatInterval>(IntervalSorter);

	private readonly Dictionary<ObservableFloatInterval, IVariable> _variables = new Dictionary<ObservableFloatInterval, IVariable>();

	private static float TrackLength { get { return TrackPlayer.Instance.Track.Metadata.LengthBeats.Value; } }

	private static int IntervalSorter(ObservableFloatInterval x, ObservableFloatInterval y)
	{
		return x.Begin.Value.CompareTo(y.Begin.Value);
	}

	private IComposite _composite;
	/// <summary>
	/// The old composite is unloaded first, so its handlers and intervals do not pile up across
	/// selections.
	/// </summary>
	public void SetComposite(IComposite composite)
	{
		if (_composite != null)
		{
			UnloadComposite();
		}

		_composite = composite;

		if (_composite != null)
		{
			LoadComposite();
		}
	}

	private void AddInterval(ObservableFloatInterval interval)
	{
		Intervals.Add(interval);
		// The composite must have a variable at this begin, since the mapping is stored as found.
		var variable = _composite.GetVariableAt(interval.GetBegin());
		_variables[interval] = variable;
	}

	private void RemoveInterval(ObservableFloatInterval interval)
	{
		Intervals.Remove(interval);
		_variables.Remove(interval);
	}

	public IVariable GetVariableByBeginPosition(float begin)
	{
		// Matching uses exact float equality; First throws when no interval begins at this
		// position.
		var interval = Intervals.First(i => i.GetBegin() == begin);
		return _variables[interval];
	}

	public IVariable GetNextVariableByEndPosition(float end)
	{
		var interval = Intervals.First(i => i.GetEnd() == end);
		var nextInterval = interval.NextInterval;
		return nextInterval != null ? _variables[nextInterval] : null;
	}

	private void LoadComposite()
	{
		// Positions at or past the track length are dropped, then sorted, and the length is added
		// as the final boundary. For example, 16, 0, 80 with length 64 become 0, 16, 64.
		var positions = _composite.GetVariablePositions().
											Where(position => position < TrackLength).
											OrderBy(position => position).
											ToList();
		positions.Add(TrackLength);

		var intervals = ObservableFloatInterval.Create(positions);
		foreach (var interval in intervals)
		{
			AddInterval(interval);
		}

		_composite.VariableAdded += VariableAdded;
		_composite.VariableRemoved += VariableRemoved;
	}

	private void UnloadComposite()
	{
		Intervals.Clear();
		_variables.Clear();

		_composite.VariableAdded -= VariableAdded;
		_composite.VariableRemoved -= VariableRemoved;
	}

	public bool SuppressMoveVariable { get; set; }

	private void VariableAdded(IVariable variable)
	{
		float beats = _composite.GetVariableBeginPosition(variable);
		var interval = GetIntervalAt(beats);
		// The flag stays set for the whole Split, so the model's end-change handler does not move
		// variables during it.
		SuppressMoveVariable = true;
		var newInterval = interval.Split(beats);
		SuppressMoveVariable = false;
		AddInterval(newInterval);
	}

	private void VariableRemoved(IVariable variable, float position)
	{
		var containing = GetIntervalAt(position);
		containing.Detach();
		RemoveInterval(containing);
	}

	public ObservableFloatInterval GetIntervalAt(float beats)
	{

		// Takes the first interval, in begin order, for which ContainsBeforeEnd holds; when none
		// matches, it logs the list and returns null.
		var containing = Intervals.FirstOrDefault(interval => interval.ContainsBeforeEnd(beats));
		if (containing == null)
		{
			PrintIntervals("could not find interval at beats " + beats);
		}
		return containing;
	}

	public void PrintIntervals(string text)
	{
		var result = Intervals.Aggregate(string.Empty, (current, interval) => current + interval + ", ");
		DebugUtility.LogDebug(text + ". Intervals: " + result);
	}
}
