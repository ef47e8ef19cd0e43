/*
 * Drives the new-track form, where a name field, a length field and a soundtrack list feed
 * observables, and the create action builds a track model from them and hands it to the loading
 * dialog. Initialize binds the text mediators to their observables before the inputs are
 * initialized. It then connects the soundtrack list to a selection observable, and each change of
 * that observable copies the soundtrack's beat length into the length field. Each time the form is
 * shown, name and length are reset to their defaults, while the soundtrack selection is kept.
 */
using UnityEngine;

public class CreateNewTrackBinder : BinderBase
{
    public CreateNewTrackBinder() { }
    
    private SoundtrackModel SelectedSoundtrack
    {
        get { return _selectedSoundtrack.Value; }
    }

    public TextInputControl NameInput;
    public TextInputControl LengthInput;
    
    public VerticalTabsBinder TabsBinder;
    
    public ListControl SoundtracksListControl;
    private SoundtracksListMediator _soundtrackListMediator;
    private Observable<SoundtrackModel> _selectedSoundtrack;
    
    private readonly StringObservableInputMediator _nameInputMediator = new StringObservableInputMediator();
    private readonly FloatObservableInputMediator _lengthInputMediator = new FloatObservableInputMediator();
    private readonly ObservableReference<string> _nameObservable = new ObservableReference<string>();
    private readonly ObservableValue<float> _lengthObservable = new ObservableValue<float>();

    public override void Initialize()
    {   
        _nameInputMediator.SetObservable(_nameObservable);
        _lengthInputMediator.SetObservable(_lengthObservable);
        
        _nameInputMediator.SetObservable(_nameObservable);
        // Both mediators are bound to their observables before the inputs are initialized, so
        // their CurrentText already gives text rather than null when an input reads it.
        LengthInput.Initialize(_lengthInputMediator);
        NameInput.Initialize(_nameInputMediator);

        base.Initialize();
        
        _soundtrackListMediator = new SoundtracksListMediator();
        _soundtrackListMediator.SetSourceCollection(RemoteSoundtrackRepository.Instance.LoadedAssets);
        _selectedSoundtrack = new ObservableReference<SoundtrackModel>(true);
        _selectedSoundtrack.Changed += SelectedSoundtrackChanged;
        _soundtrackListMediator.SetSelectionObservable(_selectedSoundtrack);
        SoundtracksListControl.SetMediator(_soundtrackListMediator);
        SoundtracksListControl.AddEmptySelection();
    }
    
    private void SelectedSoundtrackChanged(SoundtrackModel soundtrack)
    {
        // A null soundtrack comes from the empty selection row, and then the length typed or
        // copied earlier is kept, e.g. 64 stays 64.
        if (soundtrack != null)
        {
            _lengthObservable.Value = soundtrack.LengthBeats;
        }
    }

    protected override void Shown()
    {
        base.Shown();
        _nameObservable.Value = "My Track";
        _lengthObservable.Value = TrackModel.DefaultLength;
    }
    
    public void CreateButtonClicked()
    {
        TabsBinder.ShowMyTracks();
        var newTrackModel = TrackModel.CreateWithBrush();
        newTrackModel.Metadata = new TrackMetadata(UserInfo.UserId, _nameObservable.Value);
        newTrackModel.Metadata.LengthBeats.Value = _lengthObservable.Value;
        
        // With a soundtrack selected, the tempo and short code come from it; without one the track
        // gets the default tempo and no soundtrack.
        if (SelectedSoundtrack != null)
        {
            newTrackModel.Soundtrack = SelectedSoundtrack;
            newTrackModel.Metadata.SoundtrackShortCode.Value = SelectedSoundtrack.ShortCode;
            newTrackModel.Metadata.BeatsPerMinute = SelectedSoundtrack.Bpm;
        }
        else
        { 
            newTrackModel.Metadata.BeatsPerMinute = TrackModel.DefaultBeatsPerMinute;
        }
        
        // Playback of the current track is stopped before the new model is handed to the loading
        // dialog.
        TrackPlayer.Instance.Stop();
        TrackLoadingDialog.Instance.ShowLoadingNewTrack(newTrackModel);
    }
}
