/// <summary>
/// The player's data for the process; it is not saved.
/// </summary>
public static class ConfigurationDirector
{
    public class PlayerData
    {
        public int Money;
    }

    public static PlayerData Player = new PlayerData();
}
