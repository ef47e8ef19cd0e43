/*
 * Holds the state of a two-thumb interval slider: observable left and right thumb positions, plus
 * settable thumb width, interval width, and flags for thumb display and dragging.
 */
using UnityEngine;

public class IntervalSliderControlModel
{
    public readonly Observable<float> LeftThumbPosition = new ObservableValue<float>();
    public readonly Observable<float> RightThumbPosition = new ObservableValue<float>();

    float _absoluteToLocalOffset;
    float _thumbWidth;

    float _leftThumbClickOffset;
    float _rightThumbClickOffset;

    float _intervalMax;

    public float ThumbWidth { get; set; }
    public float IntervalWidth { get; set; }
    public bool HideBeginEndThumbs { get; set; }

    public bool DisableDragToEdges { get; set; }
}
