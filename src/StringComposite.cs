/*
 * Composite of string variables that can also report the distinct values used across all of its
 * variables.
 */
using System.Collections.Generic;
using System.Linq;

public class StringComposite : CompositeBase<StringVariable, string, StringComposite> {
	public StringComposite(string constantValue) : base(constantValue) { }

	public StringComposite() { }

	public IEnumerable<string> GetUniqueValues () {
		var possibilities = new List<string>();
		foreach (StringVariable variable in GetVariables()) {
			possibilities.AddRange(variable.GetUniqueValues());
		}
		// Distinct removes values that repeat across different variables.
		return possibilities.Distinct();
	}

    public override CompositeDto Serialize() {
        return new StringCompositeDto(this);
    }
}
