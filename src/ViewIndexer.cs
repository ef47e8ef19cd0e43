/*
 * On Awake, activates and registers every child view and initializes the yes/no, loading and OK
 * dialogs. On Start, after all Awake calls, it initializes each view's binders and shows
 * DefaultView.
 */
using System.Linq;
using UnityEngine;

public class ViewIndexer : IndexerBase<ViewBase> {

	public	ViewBase	DefaultView;

	public override void Awake() {
		base.Awake();
		YesNoDialog yesNoDialog = GetComponentsInChildren<YesNoDialog>(true).First();
		yesNoDialog.Initialize();

		TrackLoadingDialog trackLoadingDialog = GetComponentsInChildren<TrackLoadingDialog>(true).First();
		trackLoadingDialog.Initialize();

		OkDialog okDialog = GetComponentsInChildren<OkDialog>(true).First();
		okDialog.Initialize();
	}

	protected override void ActivateItem(ViewBase item) {
		base.ActivateItem(item);
		ViewManager.Instance.RegisterView(item);
	}

	public void Start() {
		foreach (ViewBase view in _items) {
			view.InitializeBinders();
		}
		ViewManager.Instance.ShowView(DefaultView.GetName());
	}
}
