/*
 * A named input backed by a composite; ConnectorBase is the base implementation shown.
 */
using System;

public interface IConnector
{
    IComposite Composite { get; set; }
    bool UsesDefault { get; }

    string GetName();
    Type GetEditorKey();
    void SubscribeMaterial(IMaterialRenderer renderer);
}
