/// <summary>
/// Where a clone goes among its new siblings.
/// </summary>
public enum Sibling
{
    SetAsFirstSibling,
    SetAsLastSibling
}
