// Stand-in for dfGUI (Daikon Forge GUI): dfSlider.
using System;
using UnityEngine;

/// <summary>
/// Value stays within MinValue..MaxValue and on StepSize steps (0: no steps). Defaults: 0..1, no steps.
/// </summary>
public class dfSlider : dfControl
{
    [SerializeField] private float _value, _minValue, _maxValue = 1, _stepSize;
    [SerializeField] private dfControl _thumb;

    public event PropertyChangedEventHandler<float> ValueChanged;

    /// <summary>
    /// The thumb is only held here; dfGUI moves it to match Value.
    /// </summary>
    public dfControl Thumb
    {
        get { return _thumb; }
        set { _thumb = value; }
    }

    public float MinValue
    {
        get { return _minValue; }
        set
        {
            _minValue = value;
            if (_value < value) { Value = value; }
        }
    }

    public float MaxValue
    {
        get { return _maxValue; }
        set
        {
            _maxValue = value;
            if (_value > value) { Value = value; }
        }
    }

    public float StepSize
    {
        get { return _stepSize; }
        set
        {
            _stepSize = Math.Max(0, value);
            Value = _value;
        }
    }

    public float Value
    {
        get { return _value; }
        set
        {
            value = Math.Max(_minValue, Math.Min(_maxValue, value));
            if (_stepSize > 0) { value = Mathf.Round(value / _stepSize) * _stepSize; }
            if (value == _value) { return; }
            _value = value;
            Raise(ValueChanged, value);
        }
    }
}
