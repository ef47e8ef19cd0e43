/// <summary>
/// Carries a Named's name and Id for serialization. ToNamed writes both back into an existing
/// Named.
/// </summary>
public class NamedDto
{
    public string Name;

    public NamedDto()
    {
        
    }

    public NamedDto(Named named)
    {
        Name = named.NameObservable.Value;
        Id = named.Id;
    }

    public long Id { get; set; }

    protected void ToNamed(Named named)
    {
        named.NameObservable.Value = Name;
        named.Id = Id;
    }
}
