/*
 * On Awake, hooks the UIButton on this GameObject so each click asks PanelManager to show the
 * NavigationKey panel.
 */
using UnityEngine;

public class NavigationButtonComponent : MonoBehaviour {
    public string NavigationKey;
    private UIButton _button;

    public void Awake() {
        _button = GetComponent<UIButton>();
        NGuiUtility.SubscribeOnClick(_button, ButtonClicked);
    }

    private void ButtonClicked() {
        PanelManager.Instance.ShowPanel(NavigationKey);
    }
}
