/*
 * Keeps one variable editor for each type key and tracks which one is active. RegisterEditor
 * stores an editor under its indexing type, hides it and relays its EditingStarted event.
 * UpdateActiveEditor hides the previous editor, shows the one for a key (or for a connector's
 * editor key), makes it active and visible. EditorVisible stores the visibility flag and applies
 * it to whichever editor is active.
 */
using System;
using System.Collections.Generic;

public class VariableEditorManager : SingletonDependency<VariableEditorManager>
{
    public event Notification EditingStarted;
    
    private bool _editorVisible;
    public readonly Observable<IVariableEditor> ActiveEditor = new ObservableReference<IVariableEditor>(allowNull: true);
    private readonly Dictionary<Type, IVariableEditor> _editors = new Dictionary<Type, IVariableEditor>();
    
    public VariableEditorManager()
    {
        // Runs through the setter; with no active editor yet, it only stores false.
        EditorVisible = false;
    }
    
    private static SelectionManager SelectionManager { get { return SelectionManager.Instance; } }
    
    private static EditTargetManager EditTargetManager { get { return EditTargetManager.Instance; } }

    public void RegisterEditor(IVariableEditor editor)
    {
        // A second editor with the same key replaces the first in the map, but the first one stays
        // subscribed.
        _editors[editor.GetIndexingType()] = editor;
        editor.Hide();
        editor.EditingStarted += InvokeEditingStarted;
    }
    
    private void InvokeEditingStarted()
    {
        DelegateUtility.SafeInvoke(EditingStarted);
    }

    public bool EditorVisible
    {
        get { return _editorVisible; }
        set
        {
            _editorVisible = value;
            
            if(ActiveEditor.Value != null)
                ActiveEditor.Value.SetVisible(_editorVisible);
        }
    }
    
    public void UpdateActiveEditor(Type key)
    {
        // The old editor is hidden and cleared even when the key has no editor, which leaves no
        // editor active.
        HideActiveEditor();

        if (_editors.ContainsKey(key))
        {
            IVariableEditor editor = GetEditor(key);
            
            editor.Show();
            ActiveEditor.Value = editor;
            EditorVisible = true;
        }
        else
            DebugUtility.LogWarning("Could not find variable editor for "+key.Name);
    }
    
    public IVariableEditor GetEditor(Type key)
    {
        // An unregistered key throws KeyNotFoundException; EditorExists checks for this
        // beforehand.
        return _editors[key];
    }
    
    public void UpdateActiveEditor(IConnector connector)
    {
        // Expects the previous editor to be hidden already, although UpdateActiveEditor hides it
        // again anyway.
        DebugUtility.Assert(ActiveEditor.Value == null);
        Type key = connector.GetEditorKey();
        UpdateActiveEditor(key);
    }
    
    public void HideActiveEditor()
    {
        if (ActiveEditor.Value != null)
        {
            ActiveEditor.Value.Hide();
            ActiveEditor.Value = null;
        }
    }
    
    public bool EditorExists(IConnector connector)
    {
        return _editors.ContainsKey(connector.GetEditorKey());
    }
}
