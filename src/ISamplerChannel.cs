/// <summary>
/// Empty interface that declares no members, so implementing it demands nothing.
/// </summary>
public interface ISamplerChannel
{
}
