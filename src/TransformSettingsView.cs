/*
 * A panel showing the looping settings as three toggles and a loop length input, bound to its own
 * TransformSettingsBinderModel. Initialize connects the input to the model's LoopLength through a
 * separate mediator, shows or hides the length input as LoopLengthVisible changes, and sets the
 * toggles when TransformType changes. A toggle that turns on writes its type to the model; a
 * toggle that turns off does nothing, so only the toggle being switched to sets the type.
 */
using UnityEngine;

public class TransformSettingsView : SubPanelView
{
	public TextInputComponent LoopLengthInput;
	public GameObject LoopLengthRoot;
	public UIToggle LoopingDisabled;
	public UIToggle LoopingRepeat;
	public UIToggle LoopingPingPong;
    
    private readonly FloatObservableInputMediator _loopLengthMediator = new FloatObservableInputMediator();
    /// <summary>
    /// Created together with the view, so the model's subscriptions are in place before Initialize
    /// runs.
    /// </summary>
    private readonly TransformSettingsBinderModel _viewModel = new TransformSettingsBinderModel();

    public override void Initialize()
    {
        base.Initialize();
        
        _loopLengthMediator.Validator = new LoopLengthValidator();
        _loopLengthMediator.SetObservable(_viewModel.LoopLength);
        LoopLengthInput.InitializeFloat(_loopLengthMediator);
        
        _viewModel.LoopLengthVisible.Changed += SetLoopLengthVisible;
        _viewModel.TransformType.Changed += TransformTypeChanged;

        NGuiUtility.SubscribeToggle(LoopingDisabled, LoopingDisabledToggled);
        NGuiUtility.SubscribeToggle(LoopingRepeat, LoopingRepeatToggled);
        NGuiUtility.SubscribeToggle(LoopingPingPong, LoopingPingPongToggled);
        
        // Applies the current visibility once, because the Changed handler covers only later
        // changes.
        SetLoopLengthVisible(_viewModel.LoopLengthVisible.Value);
    }

    private void TransformTypeChanged(ProgressTransformType transformType)
    {
        // Types not listed here leave the toggles as they are.
        switch (transformType)
        {
            case ProgressTransformType.Linear:     SetLoopingState(disabled: true,  repeat: false, pingPong: false); break;
            case ProgressTransformType.Repeat:     SetLoopingState(disabled: false, repeat: true,  pingPong: false); break;
            case ProgressTransformType.PingPong:   SetLoopingState(disabled: false, repeat: false, pingPong: true);  break;
        }
    }

    private void SetLoopingState(bool disabled, bool repeat, bool pingPong)
    {
        // All three are set each time, so exactly one toggle ends up on for each listed type.
        LoopingDisabled.Set(disabled);
        LoopingRepeat.Set(repeat);
        LoopingPingPong.Set(pingPong);
    }
    
    private void SetLoopLengthVisible(bool loopingEnabled)
    {
        LoopLengthRoot.gameObject.SetActive(loopingEnabled);
    }
    
    private void LoopingRepeatToggled()
    {
        CheckSetTransformType(ProgressTransformType.Repeat);
    }
    
    private void LoopingPingPongToggled()
    {
        CheckSetTransformType(ProgressTransformType.PingPong);
    }

    private void LoopingDisabledToggled()
    {
        CheckSetTransformType(ProgressTransformType.Linear);
    }
    
    private void CheckSetTransformType(ProgressTransformType transformType)
    {
        // UIToggle.current is the toggle whose change is being handled. When Repeat turns off and
        // PingPong turns on, only the PingPong handler writes.
        bool value = UIToggle.current.value;
        if (value)
        {
            _viewModel.TransformType.Value = transformType;
        }
    }
}
