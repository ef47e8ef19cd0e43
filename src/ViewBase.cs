/*
 * Base class for screens built on a dfPanel. ViewManager calls InitializeView at registration,
 * which hides the panel and listens for its visibility changes. Later, InitializeBinders collects
 * every child BinderBase, initializes each and calls Loaded. From then on, showing or hiding the
 * panel sets IsVisible on all those binders.
 */
using UnityEngine;

public class ViewBase : MonoBehaviour, IView {

	private	dfPanel							_panel;
	private	BinderBase[]					_binders;

	protected static UserInfo UserInfo {
		get { return LoginController.Instance.UserInfo; }
	}

	protected static ViewManager ViewManager {
		get { return ViewManager.Instance; }
	}

	protected static LoginController LoginController {
		get { return LoginController.Instance; }
	}

	public virtual void ViewShown() {
		// Needs _binders filled by InitializeBinders, which ViewIndexer runs in Start before
		// showing any view.
		foreach (BinderBase binder in _binders) {
			binder.IsVisible = true;
		}
	}

	public	virtual void ViewHidden() {
		foreach (BinderBase binder in _binders) {
			binder.IsVisible = false;
		}
	}

	public void InitializeView() {
		_panel = this.GetComponent<dfPanel>();
		DebugUtility.Assert(_panel != null, "dfPanel not found in " + GetType().Name);
		_panel.IsVisible = false;
		_panel.IsVisibleChanged += PanelVisibleChanged;
		_panel.MakePixelPerfect();
		Initialize();
	}

	private void PanelVisibleChanged(dfControl control, bool visible) {
		if (visible) {
			ViewShown();
		} else {
			ViewHidden();
		}
	}

	protected virtual void Initialize() {
	}

	protected virtual void Loaded() {
	}

	public string GetName() {
		return this.name;
	}

	public bool IsVisible {
		get { return _panel.IsVisible; }
		set { _panel.IsVisible = value; }
	}

	public void InitializeBinders() {
		_binders = GetComponentsInChildren<BinderBase>(true);

		foreach (BinderBase binder in _binders) {
			binder.Initialize();
		}

		Loaded();
	}

}
