/// <summary>
/// Exposes a name through GetName; AnnotationInterval implements it.
/// </summary>
public interface INamed {
	string GetName();
}
