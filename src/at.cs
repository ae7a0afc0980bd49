/// <summary>
/// An empty internal class with no members or behaviour.
/// </summary>
internal class at
{
}
