namespace Welteria
{
    /// <summary>
    /// What an entry of the file browser points to.
    /// </summary>
    public enum FileType
    {
        Directory,
        File
    }
}
