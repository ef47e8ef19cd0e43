/*
 * Turns an object into a JSON map by building a DTO supplied by the subclass and passing it to
 * JsonMapUtility.
 */
using System.Collections.Generic;

public abstract class JsonSerializable
{
    protected JsonSerializable()
    {
    }

    public IDictionary<string, object> ToJsonMap()
    {
        return JsonMapUtility.ToJsonMap(CreateDto());
    }

    protected abstract object CreateDto();
}
