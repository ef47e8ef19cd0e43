/// <summary>
/// Typed connector that builds its default variable from DefaultValue and relays each subscribed
/// variable's Changed event. InvokeValueChanged first stores the value in CurrentValue and then
/// raises ValueChanged, so handlers that read CurrentValue see the new value. Subscribing and
/// unsubscribing cast to VariableBase of the same data type and throw on any other variable type.
/// </summary>
public abstract class Connector<DataType>: ConnectorBase, ITypedConnector<DataType>
    where DataType: System.IEquatable<DataType>
{
    /// <summary>
    /// Default value used when adding a variable
    /// </summary>
	public DataType DefaultValue { get; set; }

	protected Connector(string name, DataType defaultValue): base(name)
	{ 
		DefaultValue = defaultValue;
	}
	
	protected abstract ITypedComposite<DataType> CreateVariable(DataType defaultValue);

	protected override IComposite CreateDefault()
	{
		return CreateVariable(DefaultValue);
	}

	public event Notification<DataType> ValueChanged;

	public DataType CurrentValue { get; private set; }
	
	protected override void SubscribeVariable(IComposite variable)
	{
	    ((VariableBase<DataType>)variable).Changed += InvokeValueChanged;
	}

    public override void ClearSubscriptions()
    {
        ValueChanged = null;
    }

    protected override void UnsubscribeVariable(IComposite variable)
	{
		((VariableBase<DataType>)variable).Changed -= InvokeValueChanged;
	}

	protected virtual void InvokeValueChanged(DataType value)
	{
		CurrentValue = value;

		DelegateUtility.SafeInvoke(ValueChanged, value);
	}

	public override void CopyConstantFrom(IConnector sourceConnector, float position)
	{
		// Both casts require Variable of this data type in each composite, and the source is
		// sampled at the same position used to pick the destination variable.
		Variable<DataType> source = (Variable<DataType>)sourceConnector.Composite.GetVariableAt(position);
		DataType value = source.GetValueAt(position);
		Variable<DataType> destination = (Variable<DataType>)Composite.GetVariableAt(position);
		destination.SetConstant(value);
	}
}
