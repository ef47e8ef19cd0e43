/*
 * Base for editors that record one variable through a single connector. The active connector is
 * read from the global edit target and is null unless that target is a connector edit target. The
 * composite and recording interval are derived from it. BeginEdit runs the shared setup and, in
 * constant mode, copies the target's begin index into the recorder. It then starts recording the
 * first active variable.
 */
using System.Linq;

public abstract class RecorderEditorBinder<ConnectorType, RecorderType> : VariableEditorBinderBase 
	where ConnectorType : ConnectorBase
	where RecorderType : class, ISingleVariableRecorder, new() {

    protected RecorderType _recorder = new RecorderType();

	protected override IVariableRecorderBase GetRecorder() {
		return _recorder;
	}
	
	protected static IComposite Composite {
		get { return ActiveConnector.Composite; }
	}

	protected static ConnectorType ActiveConnector {
		get {
			var targetConnectorEdit = EditTarget as ConnectorEditTarget;
			return targetConnectorEdit != null ? (ConnectorType) targetConnectorEdit.Connector : null;
		}
	}

	protected static IFloatInterval PlaybackInterval {
		get {
			return ProgressProvider.Instance.PlaybackInterval;
		}
	}

	public override void BeginEdit(bool constantMode) {
		base.BeginEdit(constantMode);

        // If the editing uses constant mode we use the variable index.
		if (constantMode) {
            var connectorEdit = ((ConnectorEditTarget)EditTarget);
			_recorder.VariableBeginIndex = connectorEdit.GetActiveBeginIndex();
		}
		// First throws when the edit target reports no active variables.
		_recorder.StartRecording(EditTarget.GetActiveVariables().First());
	}

	public override System.Type GetIndexingType() {
		return typeof(ConnectorType);
	}
	
	protected override IFloatInterval GetRecordingInterval() {
		return EditorPlaybackManager.Instance.GetRecordingPlaybackInterval(Composite);
	}
}
