/*
 * Tracks the current edit target and caches its active variables. The cache is refreshed when
 * progress, the active index or the target's variables change, and ActiveVariablesChanged is
 * raised only when the set differs. On replacement, the Changing callback hides the active editor,
 * clears the cache and detaches from the old target. The Changed callback then picks an editor by
 * connector or by target type, rebuilds the cache and attaches to the new target. The target's
 * cleared-variables and transform events are forwarded unchanged.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Provides access to the current EditTarget and its active variables
/// </summary>
public class EditTargetManager : SingletonDependency<EditTargetManager>
{
    public Observable<InputEditTarget> EditTarget { get; private set; }   
	
	private List<IVariable> _activeVariables;
	
	public EditTargetManager()
	{
		EditTarget = new ObservableReference<InputEditTarget>(true, null, EditTargetChanged);
		EditTarget.Changing += EditTargetChanging;

        ProgressProvider.ProgressChanged += ProgressChanged;
        ProgressProvider.ActiveIndex.Changed += ActiveIndexChanged;
	}
    
    public event Notification ActiveVariablesChanged;
    public event Notification VariablesCleared;
    public event Notification TransformsChanged;

    private static VariableEditorManager EditorManager
    {
        get { return VariableEditorManager.Instance; }
    }
    
    private static ProgressProvider ProgressProvider
    {
        get { return ProgressProvider.Instance; }
    }

    private void ActiveIndexChanged(int value)
    {
        UpdateActiveVariables();
    }

    private void ProgressChanged()
    {
        UpdateActiveVariables();
    }

    private void UpdateActiveVariables()
    {
        if (EditTarget.Value == null)
        {
            return;
        }

        // A null previous list, as left by a target change, always counts as a change.
        var previousActiveVariables = _activeVariables;
        _activeVariables = EditTarget.Value.GetActiveVariables().ToList();

        var variablesChanged = true;
        if (previousActiveVariables != null)
        {
            // The comparison relies on an unchanged count, one variable per composite; e.g. old
            // {a,b} and new {b,a} raise no event, while old {a,b} and new {a,c} do.
            DebugUtility.Assert(previousActiveVariables.Count == _activeVariables.Count);
            // like a SequenceEquals, but with no assumed order
            variablesChanged = previousActiveVariables.Any(variable => !_activeVariables.Contains(variable));
        }

        if (variablesChanged)
        {
            DelegateUtility.SafeInvoke(ActiveVariablesChanged);
        }
    }

    private void EditTargetChanged(InputEditTarget editTarget)
    {
        if (editTarget is ConnectorEditTarget)
        {
            IConnector connector = (editTarget as ConnectorEditTarget).Connector;
            EditorManager.UpdateActiveEditor(connector);
        }
        else if (editTarget != null)
        {
            EditorManager.UpdateActiveEditor(editTarget.GetType());
        }

        if (editTarget != null)
        {
            UpdateActiveVariables();
            editTarget.VariablesAdded += VariablesAdded;
            editTarget.VariablesCleared += InvokeVariablesCleared;
            editTarget.TransformChanged += InvokeTransformChanged;
        }
    }

	/// <summary>
	/// Hide the active editor and unsubscribe from the previous edit target
	/// </summary>
	private void EditTargetChanging(InputEditTarget editTarget)
	{
		EditorManager.HideActiveEditor();
        // Clearing the cache here makes the next UpdateActiveVariables report a change for the new
        // target.
        _activeVariables = null;
		
		if (editTarget != null)
		{
			editTarget.VariablesAdded -= VariablesAdded;
			editTarget.VariablesCleared -= InvokeVariablesCleared;
            editTarget.TransformChanged -= InvokeTransformChanged;
		}
	}
    
    private void InvokeTransformChanged()
    {
        DelegateUtility.SafeInvoke(TransformsChanged);
    }

    private void VariablesAdded()
    {
        UpdateActiveVariables();
    }

    private void InvokeVariablesCleared()
    {
        DelegateUtility.SafeInvoke(VariablesCleared);
    }
}
