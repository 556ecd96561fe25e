/// <summary>
/// The formats SaveMaster.Init can switch to.
/// </summary>
public enum SaveFormat
{
    Binary,
    XML,
    JSON
}
