/// <summary>
/// Edits the loaded track's tempo and its output and feedback material choices. Two popup lists are
/// filled at Initialize and bound through mediators to observables. The player's Loading event
/// swaps each observable's target variable in, and Unloading clears it, so all inputs stay disabled
/// while no track is loaded. The tempo buttons change the track metadata by one beat per minute and
/// push the result to the progress provider.
/// </summary>
public class DynamicTrackPropertiesView : SubPanelView
{
    public UIButton BpmIncrementButton;
    public UIButton BpmDecrementButton;
    public PopupListComponent OutputMaterialSelection;
    public PopupListComponent FeedbackMaterialSelection;
    public TextInputComponent BeatsPerMinuteInput;
    
    public DynamicTrackPropertiesView() { }
    
    public override void Initialize()
    {
        FeedbackMaterialSelection.InitializeItems(_feedbackMaterialMediator);
        _feedbackMaterialMediator.SetObservable(_feedbackMaterialObservable);
        
        OutputMaterialSelection.InitializeItems(_coloringMaterialMediator);
        _coloringMaterialMediator.SetObservable(_outputMaterialObservable);

        // Only the Loading event is followed, so a track already loaded at this point would leave
        // the inputs unbound and disabled.
        DebugUtility.Assert(TrackPlayer.Track == null);

        
        TrackPlayer.Loading += TrackLoading;
        TrackPlayer.Unloading += TrackUnloading;
        
        PanelViewBase.SubscribeButton(BpmIncrementButton, IncrementBeatsPerMinute);
        PanelViewBase.SubscribeButton(BpmDecrementButton, DecrementBeatsPerMinute);
        SetInputEnabled(false);
    }
    
    private void IncrementBeatsPerMinute()
    {
        UpdateBeatsPerMinute(1);
    }

    private void DecrementBeatsPerMinute()
    {
        UpdateBeatsPerMinute(-1);
    }

    private static void UpdateBeatsPerMinute(float increment)
    {
        // Each click moves the tempo by one, e.g. 120 becomes 121, and the new value is copied to
        // the progress provider so playback timing follows the metadata.
        Track.Metadata.BeatsPerMinute += increment;
        ProgressProvider.BeatsPerMinute.Value = Track.Metadata.BeatsPerMinute;
    }

    private void SetInputEnabled(bool editing)
    {
        SetPopupListEnabled(FeedbackMaterialSelection, editing);
        SetPopupListEnabled(OutputMaterialSelection, editing);

        // The tempo text field is blocked by turning off its collider, so it no longer receives
        // clicks.
        BeatsPerMinuteInput.collider.enabled = editing;

        SetButtonEnabled(BpmIncrementButton, editing);
        SetButtonEnabled(BpmDecrementButton, editing);
    }
    
    private static void SetPopupListEnabled(PopupListComponent list, bool isEnabled)
    {
        NGuiUtility.SetPopupListInputEnabled(list, isEnabled);
    }
    
    private static void SetButtonEnabled(UIButton button, bool isEnabled)
    {
        button.isEnabled = isEnabled;
        button.UpdateColor(isEnabled, true);
    }

    private void TrackLoading(TrackModel track)
    {
        // The popups edit the first variable of each material composite; the cast requires those
        // variables to be string variables.
        _outputMaterialObservable.Variable = (StringVariable) track.OutputMaterialComposite.GetFirstVariable();
        _feedbackMaterialObservable.Variable = (StringVariable) track.FeedbackMaterialComposite.GetFirstVariable();
        SetInputEnabled(true);
    }
    
    private void TrackUnloading(TrackModel track)
    {
        _outputMaterialObservable.Variable = null;
        _feedbackMaterialObservable.Variable = null;
        SetInputEnabled(false);
    }
    
    private readonly ColoringMaterialPopupListMediator _coloringMaterialMediator = new ColoringMaterialPopupListMediator();
    private readonly FeedbackMaterialPopupListMediator _feedbackMaterialMediator = new FeedbackMaterialPopupListMediator();
    
    private readonly VariableObservable<string, StringVariable> _feedbackMaterialObservable = new VariableObservable<string, StringVariable>();
    private readonly VariableObservable<string, StringVariable> _outputMaterialObservable = new VariableObservable<string, StringVariable>();
    
    private bool _suppressMateialSelection;
}
