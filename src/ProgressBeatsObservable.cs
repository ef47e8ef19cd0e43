/*
 * Exposes the playback position in beats as an observable float. Reads and writes go straight to
 * the shared ProgressProvider, and Changed fires with the current beats whenever the provider
 * reports progress. Subscription happens in the constructor.
 */
using System;

/// <summary>
/// Reactive value of <see cref="ProgressProvider.ProgressBeats"/>.
/// </summary>
public class ProgressBeatsObservable : IObservable<float>
{
	public ProgressBeatsObservable()
	{
		ProgressProvider.ProgressChanged += ProgressChanged;
	}

	public event Notification<float> Changed;

	private static ProgressProvider ProgressProvider
	{
		get { return ProgressProvider.Instance; }
	}

	private void ProgressChanged()
	{
		Changed.SafeInvoke(ProgressProvider.ProgressBeats);
	}

	public float Value
	{
		get { return ProgressProvider.ProgressBeats; }
		set { ProgressProvider.ProgressBeats = value; }
	}

	public bool AllowNull()
	{
		return false;
	}
}
