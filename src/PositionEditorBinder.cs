/*
 * Edits a position whose edit target holds a pair of float connectors. Showing points the X and Y
 * sliders at those connectors' mediators. Editing runs the base setup, then records both
 * connectors together. The base reads the same pair through GetXConnector and GetYConnector.
 */
using System;
using UnityEngine;

public class PositionEditorBinder : PositionEditorBinderBase<PositionRecorder> {

	private FloatConnector ConnectorX { get { return ((PositionEditTarget) EditTarget).X; } }
	private FloatConnector ConnectorY { get { return ((PositionEditTarget) EditTarget).Y; } }

	protected override void BeginShowVariable() {
		SliderX.Mediator = ConnectorX.GetMediator();
		SliderY.Mediator = ConnectorY.GetMediator();
	}

	public override void BeginEdit(bool constantMode) {
		DebugUtility.Assert(ConnectorX != null);
		DebugUtility.Assert(ConnectorY != null);
		base.BeginEdit(constantMode);
		_recorder.StartRecording(ConnectorX, ConnectorY);
	}

	protected override FloatConnector GetXConnector() {
		return ConnectorX;
	}

	protected override FloatConnector GetYConnector() {
		return ConnectorY;
	}

	public override Type GetIndexingType() {
		return typeof (PositionEditTarget);
	}
}
