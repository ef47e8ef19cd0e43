/*
 * Converts between loop-mode display labels and ProgressTransformType values through a single Map
 * that is indexed both by type and by label, with one label for each of the three types.
 */
using System;
using System.Collections.Generic;

public static class ProgressTransformTypeExtensions {

    public static readonly Map<string, ProgressTransformType> LoopingModes = new Map<string, ProgressTransformType>(new Dictionary<string, ProgressTransformType> {
        { "No Looping", ProgressTransformType.Linear },
        { "Repeat", ProgressTransformType.Repeat },
        { "Ping-Pong", ProgressTransformType.PingPong },
    });

    public static String GetTransformName(this ProgressTransformType transformType) {
        return LoopingModes[transformType];
    }

    public static ProgressTransformType GetTransformType(this String transformName) {
        return LoopingModes[transformName];
    }

    
}
