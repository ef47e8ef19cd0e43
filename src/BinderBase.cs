/*
 * Base class for UI binders. A view initializes each binder once and then switches it visible or
 * hidden. Only a real change of IsVisible calls the Shown or Hidden hook that subclasses override.
 * Static shortcuts reach the shared singletons, and key triggers can be added already disabled.
 */
using UnityEngine;

public class BinderBase : MonoBehaviour, IViewable {

	private bool _isVisible;

	public virtual void Initialize() {
	}

	public bool IsVisible {
		get {
			return _isVisible;
		}
		set {
			// The early return skips repeated values. It also ends the nested IsVisible assignment
			// inside InvokeShown and InvokeHidden, since that assignment arrives with the value
			// already stored.
			if (value == _isVisible) 
				return;
			_isVisible = value;

			if (_isVisible) {
				InvokeShown();
			} else {
				InvokeHidden();
			}
		}
	}

	private void InvokeShown() {
		IsVisible = true;
		Shown();
	}

	private void InvokeHidden() {
		IsVisible = false;
		Hidden();
	}

	protected	virtual void Shown() {
	}

	protected	virtual void Hidden() {
	}

	protected static UserInfo UserInfo {
		get { return LoginController.Instance.UserInfo; }
	}

	protected static ViewManager ViewManager {
		get { return ViewManager.Instance; }
	}

	protected static LoginController LoginController {
		get { return LoginController.Instance; }
	}

	protected static void AddDisabledKeyTrigger(KeyCode key, Notification handler) {
		KeyCommandController.Instance.AddKeyTrigger(key, handler);
		SetKeyTriggerEnabled(key, false);
	}

	protected static void SetKeyTriggerEnabled(KeyCode key, bool enabled) {
		KeyCommandController.Instance.SetKeyTriggerEnabled(key, enabled);
	}

}
