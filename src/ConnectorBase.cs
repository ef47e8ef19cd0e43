using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// A named input whose values come from a composite. The default composite is created on first
/// access, after the derived constructors have set the default value.
/// </summary>
public abstract class ConnectorBase : IConnector
{
    private readonly string _name;
    private IComposite _composite;

    protected ConnectorBase(string name)
    {
        _name = name;
    }

    protected abstract IComposite CreateDefault();
    protected abstract void SubscribeVariable(IComposite variable);
    protected abstract void UnsubscribeVariable(IComposite variable);
    public abstract void ClearSubscriptions();
    public abstract void CopyConstantFrom(IConnector sourceConnector, float position);

    /// <summary>
    /// Replacing the composite moves this connector's subscription to the new one and makes this
    /// connector its owner, so its variables read their defaults from here.
    /// </summary>
    public IComposite Composite
    {
        get
        {
            if (_composite == null)
            {
                Composite = CreateDefault();
            }
            return _composite;
        }
        set
        {
            if (_composite != null)
            {
                UnsubscribeVariable(_composite);
            }
            _composite = value;
            _composite.Connector = this;
            SubscribeVariable(_composite);
        }
    }

    /// <summary>
    /// True while the composite saves exactly like a fresh default one, so unchanged connectors
    /// need not be written.
    /// </summary>
    public bool UsesDefault
    {
        get
        {
            return _composite == null ||
                   JsonUtility.SerializeWithoutIndentation(_composite.Serialize()) ==
                   JsonUtility.SerializeWithoutIndentation(CreateDefault().Serialize());
        }
    }

    public string GetName()
    {
        return _name;
    }

    public virtual void SubscribeMaterial(IMaterialRenderer renderer)
    {
    }

    public virtual Type GetEditorKey()
    {
        return GetType();
    }

    /// <summary>
    /// The owner's public connector fields, base class fields first, each class in declaration
    /// order.
    /// </summary>
    public static IConnector[] GetConnectorFields(object owner)
    {
        var connectors = new List<IConnector>();
        for (Type type = owner.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            connectors.InsertRange(0, fields.Where(field => typeof(IConnector).IsAssignableFrom(field.FieldType))
                .Select(field => (IConnector)field.GetValue(owner)));
        }
        return connectors.ToArray();
    }
}
