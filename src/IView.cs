/// <summary>
/// View that can be named, initialized, and shown or hidden.
/// </summary>
public interface IView {
	bool IsVisible { get; set; }

	string GetName();
	void InitializeView();
}
