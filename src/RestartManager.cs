/// <summary>
/// A static flag outlives the scene reload, so DeathMenu can tell MainMenuManager to skip the menu.
/// </summary>
public static class RestartManager
{
    public static bool restart = false;
}
