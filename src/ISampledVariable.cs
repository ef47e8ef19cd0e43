/*
 * Variable held as indexed samples that callers can list, check and remove.
 */
using System.Collections.Generic;

public interface ISampledVariable : IVariable
{
    void ClearSamplesAfterBegin();
    IEnumerable<int> GetKeyIndices();
    bool SampleExistsAt(int index);
    void RemoveSample(int index);
}
