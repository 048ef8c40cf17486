/// <summary>
/// Load is the one member that every screen shares by contract.
/// </summary>
public interface IScreen
{
    void Load();
}
