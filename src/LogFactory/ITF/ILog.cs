namespace MovieMaker.LogFactory.ITF
{
    /// <summary>
    /// The host program's logger, handed to the plug-in controller.
    /// </summary>
    public interface ILog
    {
    }
}
