using System.Linq;

/// <summary>
/// Shows the palette assets as a selectable list and records the chosen palette name while editing.
/// </summary>
public class PaletteEditorBinder : RecorderEditorBinder<PaletteConnector, PaletteRecorder> {

	public ListControl PalettesList;

	private bool _suppressSelectedPaletteChanged = false;

	private readonly PaletteScrollListMediator _palettesMediator = new PaletteScrollListMediator();
	private readonly Observable<string> _selectedPalette = new ObservableReference<string>();

	public override void Initialize() {
		base.Initialize();

		// Assumes the repository holds at least one palette: First() throws on an empty sequence.
		var palettes = PaletteRepository.Instance.GetAssetNames().ToArray();

		// Seeds the selection before the mediator is bound, so the list opens with a palette
		// selected.
		_selectedPalette.Value = palettes.First();

		PalettesList.SetMediator(_palettesMediator);
		_palettesMediator.SetSelectionObservable(_selectedPalette);

		_palettesMediator.AddItems(palettes);

		// Subscribed last, so seeding the selection and adding the items never reach the recorder.
		_selectedPalette.Changed += SelectedPaletteChanged;
	}

	protected override void BeginShowVariable() {
		// Set before subscribing, so the list already matches the connector when the first change
		// arrives. Suppressed like UpdateSelectedPalette, so the connector's value is not recorded.
		_suppressSelectedPaletteChanged = true;
		_selectedPalette.Value = ActiveConnector.CurrentValue;
		_suppressSelectedPaletteChanged = false;
		ActiveConnector.ValueChanged += UpdateSelectedPalette;
		UpdateSelectedPalette(ActiveConnector.CurrentValue);
	}

	public override void BeginEdit(bool constantMode) {
		base.BeginEdit(constantMode);
	}

	public override void Hide() {
		base.Hide();
		if (ActiveConnector != null) {
			// ActiveConnector is null when the edit target is not a ConnectorEditTarget, so the
			// handler is only removed when one exists.
			ActiveConnector.ValueChanged -= UpdateSelectedPalette;
		}
	}

	public override void EndEdit() {
		base.EndEdit();
	}

	/// <summary>
	/// Only user picks made during a recording become recorded values; echoes from the connector
	/// are skipped by the flag.
	/// </summary>
	private void SelectedPaletteChanged(string value) {
		// Ignore if we are not recording or changes are suppressed
		if (_recorder.IsRecording && !_suppressSelectedPaletteChanged) {
			_recorder.SetCurrentValue(value);
		}
	}

	/// <summary>
	/// Mirrors the connector value into the list. The flag keeps this update out of
	/// SelectedPaletteChanged, so playback values are not recorded back.
	/// </summary>
	private void UpdateSelectedPalette(string value) {
		// Always ignore selection changes while updating the UI.
		_suppressSelectedPaletteChanged = true;
		_selectedPalette.Value = value;
		_suppressSelectedPaletteChanged = false;
	}

	protected override void SetInputEnabled(bool inputEnabled) {
		base.SetInputEnabled(inputEnabled);
		PalettesList.Panel.IsEnabled = inputEnabled;
	}
}
