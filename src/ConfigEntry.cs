/// <summary>
/// One row of a CSV config table, keyed by _id.
/// </summary>
public class ConfigEntry
{
    public string _id;
    public string _name;
}
