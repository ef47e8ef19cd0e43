/*
 * Registry of views keyed by name. At most one view is shown at a time, and ViewChanged is raised
 * after each switch.
 */
using System.Collections.Generic;

public class ViewManager : SingletonDependency<ViewManager> {

	private	const	string LoginViewName = "Login View";
	public		const	string TracksViewName = "Tracks View";
	public		const	string EditorViewName = "Editor View";

	private	readonly	Dictionary<string, IView>	_views = new Dictionary<string, IView>();
	private				IView						_currentView;

	public event Notification<string> ViewChanged;

	public void RegisterView(IView view) {
		// Dictionary.Add throws on a duplicate key, so each view name must be unique.
		_views.Add(view.GetName(), view);
		view.InitializeView();
	}

	public void ShowView(string viewName) {
		// An unknown name throws KeyNotFoundException. Showing the current view again does nothing
		// and raises no event.
		IView view = _views[viewName];
		if (view == _currentView) {
			return;
		}

		if (_currentView != null) {
			_currentView.IsVisible = false;
		}
		_currentView = view;
		_currentView.IsVisible = true;
		DelegateUtility.SafeInvoke(ViewChanged, viewName);
	}

	public void ShowEditorView() {
		ShowView(EditorViewName);
	}

	public void ShowLoginView() {
		ShowView(LoginViewName);
	}

	public void ShowTracksView() {
		ShowView(TracksViewName);
	}

}
