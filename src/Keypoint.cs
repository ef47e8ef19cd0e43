/*
 * Pairs an integer sample index with a value; both are settable, so samplers can re-index or
 * replace points in place.
 */
using System;


public class Keypoint<DataType> {

    public Keypoint() {
            
    }

    public Keypoint(int index, DataType value) {
        Value = value;
        Index = index;
    }

    public DataType Value { get; set; }

    public int Index { get; set; }

    public override string ToString() {
        return Index + " : " + Value;
    }
}
