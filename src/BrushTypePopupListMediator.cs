/*
 * Links a dropdown of brush type names to the selected brush of a track. SetSelectedBrush stores
 * the brush and raises SelectionChanged with its type name, or null when there is no brush.
 * Writing a selection asks the track's brushes to change the type and gets back a brush. It then
 * refreshes that brush's group and makes it the selected brush. A track must be set before any
 * write, and an empty selection is never offered.
 */
using System.Collections.Generic;

public class BrushTypePopupListMediator : IDropdownListMediator {
	
	private BrushModel _brush;

	public event Notification<string> SelectionChanged;
	public event Notification ItemsChanged;

	public void SetTrack(TrackModel track) {
		Track = track;
	}

	public void ResetTrack() {
		_brush = null;
		Track = null;
	}

	public void SetSelectedBrush(BrushModel brush) {
		_brush = brush;
		if (brush != null) {
			string name = BrushTypeNameMapper.Instance.TypeToName(brush.Type);
			DelegateUtility.SafeInvoke(SelectionChanged, name);
		} else {
			DelegateUtility.SafeInvoke(SelectionChanged, null);
		}
		
	}

	public TrackModel Track { get; private set; }

	public string CurrentSelection {
		get {
			return _brush != null ? BrushTypeNameMapper.Instance.TypeToName(_brush.Type) : null;
		}
		set {
			DebugUtility.Assert(Track != null);
			var changed = Track.Brushes.ChangeBrushType(_brush, value);
			changed.Group.RefreshCurrentValues();
			SelectionManager.Instance.SelectedBrush.Value = changed;
		}
	}

	/// <summary>
	/// Performs the same steps as the CurrentSelection setter.
	/// </summary>
	public void SetCurrentSelection(string brushTypeName) {
		DebugUtility.Assert(Track != null);
		var changed = Track.Brushes.ChangeBrushType(_brush, brushTypeName);
		changed.Group.RefreshCurrentValues();
		SelectionManager.Instance.SelectedBrush.Value = changed;
	}

	public IEnumerable<string> GetItemNames() {
		return BrushTypeNameMapper.Instance.GetNames();
	}

	public bool AllowEmptySelection() {
		return false;
	}
}
