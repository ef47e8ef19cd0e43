/// <summary>
/// Editor that picks a string value from a dropdown. The dropdown gets the mediator once at
/// Initialize, and each show points the mediator at the active connector and reloads the items.
/// Input enabling goes to the dropdown only, without the base's slider handling.
/// </summary>
public class StringEditorBinderBase<VariableType, ConnectorType, RecorderType> : RecorderEditorBinder<ConnectorType, RecorderType> 
	where VariableType : StringVariableBase<VariableType>, new() 
	where ConnectorType : StringConnector 
	where RecorderType:class, ISingleVariableRecorder, new() {

	public DropdownListControl TextureSelection;

	private readonly StringPopupListMediator<VariableType> _mediator = new StringPopupListMediator<VariableType>();

	public override void Initialize() {
		base.Initialize();
		TextureSelection.Initialize(_mediator);
	}

	protected override void BeginShowVariable() {
		_mediator.SetTargetConnector(ActiveConnector);
		TextureSelection.UpdateItems();
	}

	protected override void SetInputEnabled(bool inputEnabled) {
		TextureSelection.SetInputEnabled(inputEnabled);
	}

	public override System.Type GetIndexingType() {
		return typeof(ConnectorType);
	}
}
