using System.Collections.Generic;

/// <summary>
/// Interval whose ends are observables. Changed is raised once for each change of either end, and
/// once for an Update that changes both. Intervals made by Create or Split are linked to their
/// neighbours and run one after another.
/// </summary>
public class ObservableFloatInterval : IFloatInterval
{
	public readonly Observable<float> Begin;
	public readonly Observable<float> End;

	private bool _updating;

	public ObservableFloatInterval(float begin, float end)
	{
		Begin = new ObservableValue<float>(begin);
		End = new ObservableValue<float>(end);
		Begin.Changed += BoundChanged;
		End.Changed += BoundChanged;
		Begin.Changed += BeginChanged;
		End.Changed += EndChanged;
	}

	public event Notification Changed;

	public ObservableFloatInterval NextInterval { get; private set; }

	public ObservableFloatInterval PreviousInterval { get; private set; }

	public float Length
	{
		get { return End.Value - Begin.Value; }
	}

	/// <summary>
	/// N + 1 ascending boundaries give N linked intervals, e.g. 0, 8, 32 gives 0..8 and 8..32.
	/// </summary>
	public static IEnumerable<ObservableFloatInterval> Create(IEnumerable<float> boundaries)
	{
		var intervals = new List<ObservableFloatInterval>();
		var points = new List<float>(boundaries);
		for (int i = 1; i < points.Count; i++)
		{
			var interval = new ObservableFloatInterval(points[i - 1], points[i]);
			if (intervals.Count > 0)
			{
				Link(intervals[intervals.Count - 1], interval);
			}
			intervals.Add(interval);
		}
		return intervals;
	}

	private static void Link(ObservableFloatInterval previous, ObservableFloatInterval next)
	{
		previous.NextInterval = next;
		next.PreviousInterval = previous;
	}

	private void BoundChanged(float value)
	{
		if (!_updating)
		{
			Changed.SafeInvoke();
		}
	}

	private void BeginChanged(float begin)
	{
		if (PreviousInterval != null)
		{
			PreviousInterval.End.Value = begin;
		}
	}

	private void EndChanged(float end)
	{
		if (NextInterval != null)
		{
			NextInterval.Begin.Value = end;
		}
	}

	/// <summary>
	/// Cuts this interval at beats and returns the second part, linked in after this one.
	/// </summary>
	public ObservableFloatInterval Split(float beats)
	{
		var second = new ObservableFloatInterval(beats, End.Value);
		if (NextInterval != null)
		{
			Link(second, NextInterval);
		}
		Link(this, second);
		End.Value = beats;
		return second;
	}

	/// <summary>
	/// Unlinks this interval; the previous one grows to this one's end, so no gap is left.
	/// </summary>
	public void Detach()
	{
		if (NextInterval != null)
		{
			NextInterval.PreviousInterval = PreviousInterval;
		}
		if (PreviousInterval != null)
		{
			PreviousInterval.NextInterval = NextInterval;
			PreviousInterval.End.Value = End.Value;
		}
		NextInterval = null;
		PreviousInterval = null;
	}

	public void Update(float begin, float end)
	{
		if (begin == Begin.Value && end == End.Value)
		{
			return;
		}
		_updating = true;
		Begin.Value = begin;
		End.Value = end;
		_updating = false;
		Changed.SafeInvoke();
	}

	public void Update(IFloatInterval interval)
	{
		Update(interval.GetBegin(), interval.GetEnd());
	}

	public float GetBegin()
	{
		return Begin.Value;
	}

	public float GetEnd()
	{
		return End.Value;
	}

	public bool Contains(float value)
	{
		return Begin.Value <= value && value <= End.Value;
	}

	public bool ContainsBeforeEnd(float value)
	{
		return Begin.Value <= value && value < End.Value;
	}

	/// <summary>
	/// Wraps value into [Begin, End): with 4..8, 9 gives 5.
	/// </summary>
	public float WrapToRange(float value)
	{
		return Begin.Value + MathUtility.Wrap(value - Begin.Value, Length);
	}

	public FloatInterval ToFloatInterval()
	{
		return new FloatInterval(Begin.Value, End.Value);
	}

	public IFloatInterval Intersect(IFloatInterval other)
	{
		return ToFloatInterval().Intersect(other);
	}

	public override string ToString()
	{
		return "[" + Begin.Value + ", " + End.Value + "]";
	}
}
