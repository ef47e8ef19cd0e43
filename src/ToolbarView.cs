/*
 * Toolbar sub-panel that passes save, revert, play, next, previous and play-all clicks to
 * Commands. It ties the volume slider to the audio player and keeps the play button's label
 * matched to the player state. Exit asks whether to save and quits after either answer, saving
 * first on yes.
 */
using UnityEngine;

public class ToolbarView : SubPanelView
{
    public UISlider VolumeSlider;

    public UIButton SaveButton;
    public UIButton RevertButton;
    public UIButton PlayButton;
    public UIButton PlayNextButton;
    public UIButton PlayPreviousButton;
    public UIButton PlayAllButton;
    public UIButton ExitButton;

    private UILabel _playButtonLabel;

    public override void Initialize()
    {
        _playButtonLabel = PlayButton.GetComponentInChildren<UILabel>();

        SubscribeButton(SaveButton, () => Commands.SaveChanges());
        SubscribeButton(RevertButton, () => Commands.RevertChanges());
        SubscribeButton(PlayButton, PlayClicked);
        SubscribeButton(PlayAllButton, () => Commands.PlayAll());
        SubscribeButton(PlayNextButton, () => Commands.SelectNextAnnotation());
        SubscribeButton(PlayPreviousButton, () => Commands.SelectPreviousAnnotation());
        SubscribeButton(ExitButton, ExitClicked);

        NGuiUtility.SubscribeSlider(VolumeSlider, VolumeSliderChanged);
        
        // Subscribing to the player state keeps the label correct for state changes made elsewhere
        // too.
        TrackPlayer.State.Changed += _ => UpdatePlayButtonLabel();
    }

    public override void ParentPanelShown()
    {
        // Refreshes the slider from the player's current volume each time the parent panel is
        // shown.
        VolumeSlider.value = AudioPlayer.Volume;
    }

    private void ExitClicked()
    {
        MessageView.ShowYesNo("Save changes?", SaveAndQuit, Application.Quit);
    }   

    private void SaveAndQuit()
    {
        Commands.SaveChanges();
        Application.Quit();
    }

    private void PlayClicked()
    {
        Commands.TogglePlay();
        // The label is updated at once instead of waiting for the state event.
        UpdatePlayButtonLabel();
    }

    private void UpdatePlayButtonLabel()
    {
        _playButtonLabel.text = TrackPlayer.State.Value == PlaybackState.Playing ? "Pause" : "Play";
    }

    public void VolumeSliderChanged()
    {
        AudioPlayer.Volume = VolumeSlider.value;
    }
}
