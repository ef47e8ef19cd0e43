/// <summary>
/// The string editor specialised for StringVariable, StringConnector and StringRecorder.
/// </summary>
public class StringEditorBinder : StringEditorBinderBase<StringVariable, StringConnector, StringRecorder> {
}
