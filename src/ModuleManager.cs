/// <summary>
/// Remembers which part of the game the player is in.
/// </summary>
public class ModuleManager
{
    public static readonly ModuleManager Instance = new ModuleManager();

    public string CurrentModule;

    public void EnterModule(string moduleName, bool flag)
    {
        CurrentModule = moduleName;
    }
}
