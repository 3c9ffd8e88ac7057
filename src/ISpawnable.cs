/// <summary>
/// Empty marker interface: implementing types add no members of their own.
/// </summary>
public interface ISpawnable
{
}
