namespace BraroLia
{
    /// <summary>
    /// Events sent through LANRIDOREventManager.
    /// </summary>
    public enum LANRIDOREvent
    {
        UPDATE_GUI,
        NO_MONEY,
        CLOUD_LOADED
    }
}
