/*
 * Keeps a dfCheckbox and a BoolObservable in step both ways. A user click writes the observable's
 * Value, and the observable's Changed event sets the checkbox's IsChecked.
 */
using UnityEngine;

public class CheckboxControl : MonoBehaviour 
{
    dfCheckbox _checkbox;
    BoolObservable _observable;

    public void Awake()
    {
        _checkbox = GetComponent<dfCheckbox>();
        _checkbox.CheckChanged += CheckboxCheckChanged;
    }

    /// <summary>
    /// Call this after Awake and before the first click, since CheckboxCheckChanged writes straight
    /// to _observable.
    /// </summary>
    public void Initialize(BoolObservable observable)
    {
        _observable = observable;
        _observable.Changed += ObservableStateChanged;
    }

    void CheckboxCheckChanged(dfControl control, bool value)
    {
        _observable.Value = value;
    }

    void ObservableStateChanged(bool value)
    {
        _checkbox.IsChecked = value;
    }
}
