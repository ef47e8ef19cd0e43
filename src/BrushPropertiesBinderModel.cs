/*
 * Keeps the brush property editors in step with the selected brush. Before the selection changes,
 * it hides the panel it showed last and sets the overall visibility flag from whether a brush is
 * selected. It also passes the brush to the type dropdown. For a non-null brush, it copies the
 * name into the name observable and shows the first panel whose target type matches. Name edits go
 * through the validated mediator into the selected brush. Track loading and unloading set and
 * reset the dropdown's track.
 */
using System.Collections.Generic;
using System.Linq;

public class BrushPropertiesBinderModel
{
	private IBrushPropertyPanel _visiblePropertyPanel;

	public readonly BrushTypePopupListMediator BrushTypeMediator = new BrushTypePopupListMediator();
	public readonly BoolObservable BrushPropertiesVisible = new BoolObservable();
	public readonly StringObservableInputMediator BrushNameMediator = new StringObservableInputMediator();

	private readonly Observable<string> _brushNameObservable = new ObservableReference<string>(); 
	private readonly List<IBrushPropertyPanel> _brushPropertyPanels = new List<IBrushPropertyPanel>();

	public BrushPropertiesBinderModel()
	{
		TrackPlayer.Loading += TrackLoading;
		TrackPlayer.Unloading += TrackUnloading;
		SelectionManager.SelectedBrush.BeforeChanged += SelectedBrushBeforeChanged;
		BrushNameMediator.SetObservable(_brushNameObservable);
		BrushNameMediator.Validator = new BrushNameValidator();
		_brushNameObservable.Changed += BrushNameChanged;
	}

	private static TrackPlayer TrackPlayer
	{
		get
		{
			return TrackPlayer.Instance;
		}
	}

	private static SelectionManager SelectionManager
	{
		get
		{
			return SelectionManager.Instance;
		}
	}

	private static BrushModel Brush
	{
		get
		{
			return SelectionManager.SelectedBrush.Value;
		}
	}	

	private void BrushNameChanged(string name)
	{
		Brush.Name = name;
	}
	
	/// <summary>
	/// Adds the property panels for the different brush types. Only one will
	/// be visible at one time.
	/// </summary>
	/// <param name="brushPropertyPanels">Brush property panels.</param>
	public void AddPropertyPanels(IEnumerable<IBrushPropertyPanel> brushPropertyPanels)
	{ 
		_brushPropertyPanels.AddRange(brushPropertyPanels);
	}

	private void SelectedBrushBeforeChanged(BrushModel brush)
	{ 
		if (_visiblePropertyPanel != null) {
			_visiblePropertyPanel.SetVisible(false);
			_visiblePropertyPanel = null;
		}

		// Null means nothing is selected, so the whole properties panel is hidden.
		BrushPropertiesVisible.Value = (brush != null);
		BrushTypeMediator.SetSelectedBrush(brush);

		if (brush != null) {
			_brushNameObservable.Value = brush.Name;
			UpdateBrushProperties(brush);
		}
	}

	private void UpdateBrushProperties(BrushModel brush)
	{ 
		// FirstOrDefault gives null when no panel targets the brush's type, and then no panel is
		// shown.
		_visiblePropertyPanel = _brushPropertyPanels.FirstOrDefault(panel => panel.GetTargetBrushType() == brush.Type);
		
		if (_visiblePropertyPanel != null) {
			_visiblePropertyPanel.SetVisible(true);
		}
	}
	
	private void TrackLoading(TrackModel track)
	{
		BrushTypeMediator.SetTrack(track);
	}

	private void TrackUnloading(TrackModel track)
	{
		BrushTypeMediator.ResetTrack();
	}
}
