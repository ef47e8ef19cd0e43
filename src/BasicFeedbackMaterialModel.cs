/// <summary>
/// Feedback material with no connector fields of its own, registered under "Basic".
/// </summary>
public class BasicFeedbackMaterialModel : FeedbackMaterialModel {
	public const string Name = "Basic";

	public override string GetName() {
		return Name;
	}
}
