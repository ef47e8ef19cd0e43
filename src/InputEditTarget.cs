/*
 * Base for anything the editor records into: subclasses supply a set of composites, and every
 * operation acts on all of them together. Active variables are read from each composite at the
 * shared active index, so there is one per composite. Transform and loop queries check that these
 * variables agree before reading the first one. Add, clear and delete use the playback begin
 * position or index, and add, clear and transform changes raise the matching event that
 * EditTargetManager listens to.
 */
using System.Collections.Generic;
using System.Linq;

public abstract class InputEditTarget
{
    public VariableGroup Owner { get; set; }

    public event Notification TransformChanged;
	public event Notification VariablesAdded;
    public event Notification VariablesCleared;

	public IEnumerable<IVariable> GetActiveVariables()
	{
		return GetComposites().Select(composite => composite.GetVariableAtIndex(ActiveIndex));
	}
	
    public abstract IEnumerable<IComposite> GetComposites();
	
	public abstract string GetName();

    private IEnumerable<IProgressTransform> GetTransforms()
    {
        return GetActiveVariables().Select(variable => variable.ProgressTransform);
    }

    public void SetTransformType(ProgressTransformType transformType)
    {
		GetActiveVariables().ForEach(variable => variable.SetTransformType(transformType));

        DelegateUtility.SafeInvoke(TransformChanged);
    }

    public bool IdenticalTransformTypes()
    {
        var transforms = GetTransforms().ToArray();
        // First throws if GetComposites returns nothing.
        var type = transforms.First().TransformType;

        return transforms.All(transform => transform.TransformType == type);
    }

    public ProgressTransformType GetTransformType()
    {
        DebugUtility.Assert(IdenticalTransformTypes());
        return GetTransforms().First().TransformType;
    }

    public bool IsLooping()
    {
        // Short-circuiting keeps GetTransformType's assertion from failing when the types differ;
        // any shared non-Linear type counts as looping.
        return IdenticalTransformTypes() && (GetTransformType() != ProgressTransformType.Linear);
    }

    public bool IdenticalLoopLengths()
    {
        DebugUtility.Assert(IsLooping());

        var transforms = GetTransforms().ToArray();
        var loopLength = transforms.First().GetLoopLength();

        return transforms.All(transform => transform.GetLoopLength() == loopLength);
    }

    public float GetLoopLength()
    {
        DebugUtility.Assert(IsLooping() && IdenticalLoopLengths());
        return GetTransforms().First().GetLoopLength();
    }

    public void SetLoopLength(float beats)
    {
        DebugUtility.Assert(IsLooping());
		GetActiveVariables().ForEach(variable => variable.SetLoopLength(beats));

        DelegateUtility.SafeInvoke(TransformChanged);
    }

    public bool IsConstant()
    {
		return GetActiveVariables().All(variable => variable.IsConstant());
    }

    public bool IsSampled()
    {
        return !IsConstant();
    }

    public void AddVariables(float beats)
    {
		GetComposites().ForEach(composite => composite.AddVariable(beats));

		DelegateUtility.SafeInvoke(VariablesAdded);
    }
 
	public void AddVariables()
	{
        // New variables start at the playback interval's begin, in beats.
        AddVariables(PlaybackBegin);
    }

    private static EditorPlaybackManager PlaybackManager
    {
        get { return EditorPlaybackManager.Instance; }
    }

    private static ObservableFloatInterval PlaybackInterval
    {
        get { return PlaybackManager.PlaybackInterval; }
    }

    protected static int PlaybackBeginIndex
    {
        get { return ProgressProvider.Instance.GetPlaybackBeginIndex(); }
    }
    
    protected static int ActiveIndex
    {
        get { return ProgressProvider.Instance.GetActiveIndex(); }
    }

    protected static float PlaybackBegin
    {
        get { return PlaybackInterval.GetBegin(); }
    }

    /// <summary>
    /// Clears the current variable if one exists, or adds a constant variable otherwise
    /// </summary>
    public void ClearOrCreateVariables()
    {
		// Unlike ClearVariables, this raises no VariablesCleared event.
		GetComposites().ForEach(composite => composite.CreateOrClearVariableAt(PlaybackBegin));
    }

    /// <summary>
    /// Clears the current variable. There must be an existing variable.
    /// </summary>
    public void ClearVariables()
    {
        GetComposites().ForEach(composite => composite.ClearVariableAt(PlaybackBegin));
		DelegateUtility.SafeInvoke(VariablesCleared);
    }

    /// <summary>
    /// Returns intersection of playback interval and the recording intervals of all composites
    /// </summary>
    /// <returns>recording interval</returns>
    public IFloatInterval GetRecordingInterval()
    {
        // Starts from the whole playback interval and narrows it by each composite's limit; e.g.
        // playback [0,16] with limits [2,20] and [0,8] gives [2,8].
        IFloatInterval intersectedRange = PlaybackInterval.ToFloatInterval();
		
        foreach (var composite in GetComposites())
        {
            IFloatInterval limits = EditorPlaybackManager.Instance.GetRecordingPlaybackInterval(composite);
            intersectedRange = intersectedRange.Intersect(limits);
        }
        return intersectedRange;
    }

    public bool IsDeleteEnabled()
    {
        // Deletion is offered only when, for every composite, the variable at the playback begin
        // index starts after index 0, so the variable beginning at 0 is never offered for
        // deletion.
        return GetComposites().All(composite => composite.GetVariableBeginIndex(PlaybackBeginIndex) > 0);
    }

    public void DeleteVariable()
    {
        DebugUtility.Assert(PlaybackBeginIndex > 0);
        GetComposites().ForEach(composite => composite.RemoveVariableAtIndex(PlaybackBeginIndex));
    }

    public void RefreshCurrentValues()
    {
        var frameIndex = ProgressProvider.Instance.GetFrameIndex();
        // Re-evaluates each active variable at the current frame so that its current value matches
        // the frame after an edit.
        GetActiveVariables().ForEach(variable => variable.RefreshCurrentValueAtIndex(frameIndex));
    }
}
