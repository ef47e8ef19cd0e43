/*
 * Collects video output settings and starts offscreen image or video rendering. The model binds
 * width and height text mediators to float observables starting at 1280 and 720, and it keeps an
 * antialiasing flag. The binder wires these to its inputs and toggle, and on a video click it
 * turns the current values into a settings object. The image button starts rendering without these
 * settings.
 */
using UnityEngine;

public class RenderingSettingsBinderModel
{
    public readonly FloatObservableInputMediator WidthMediator = new FloatObservableInputMediator();
    public readonly FloatObservableInputMediator HeightMediator = new FloatObservableInputMediator();
    
    public readonly Observable<float> WidthObservable = new ObservableValue<float>(1280f);
    public readonly Observable<float> HeightObservable = new ObservableValue<float>(720f);
    public readonly BoolObservable AntialiasingObservable = new BoolObservable();

    public RenderingSettingsBinderModel()
    {
        WidthMediator.SetObservable(WidthObservable);
        HeightMediator.SetObservable(HeightObservable);
    }
    
    public RenderingSettings GetSettings()
    {
        // Sizes are rounded to whole pixels, e.g. a typed width of 1280.6 gives 1281.
        return new RenderingSettings
        {
            Antialiasing = AntialiasingObservable.Value,
            Width = Mathf.RoundToInt(WidthObservable.Value),
            Height = Mathf.RoundToInt(HeightObservable.Value),
        };
    }
}

public class RenderingSettings
{
    public RenderingSettings() { }
    
    public int Width { get; set; }
    public int Height { get; set; }
    public bool Antialiasing { get; set; }
}

public class RenderingSettingsBinder : BinderBase
{
    public RenderingSettingsBinder() { }

    public override void Initialize()
    {
        base.Initialize();
        
        SelectionButton.IsVisible = false;
        
        _viewModel = new RenderingSettingsBinderModel();

        // The mediators got their observables in the model's constructor, so the inputs read 1280
        // and 720 as text rather than null.
        WidthInput.Initialize(_viewModel.WidthMediator);
        HeightInput.Initialize(_viewModel.HeightMediator);
        
        AntialiasingButton.SetSourceObservable(_viewModel.AntialiasingObservable); 
        
        RenderVideoButton.Click += RenderVideoClicked;
        RenderImageButton.Click += RenderImageClicked;
    }

    private void RenderImageClicked(dfControl control, dfMouseEventArgs mouseevent)
    {
        ImageRenderer.BeginRendering();
    }

    private void RenderVideoClicked(dfControl control, dfMouseEventArgs mouseevent)
    {
        VideoRenderer.BeginRendering(_viewModel.GetSettings());
    }

    public dfButton SelectionButton;
    public TextInputControl WidthInput;
    public TextInputControl HeightInput;
    public ToggleButtonControl AntialiasingButton;
    public dfButton RenderVideoButton;
    public dfButton RenderImageButton;

    public OffscreenVideoRenderer VideoRenderer;
    public OffscreenImageRenderer ImageRenderer;

    private RenderingSettingsBinderModel _viewModel;
}
