namespace elvito
{
    /// <summary>
    /// Holder of the program's texts. MainWindow declares one, and nothing reads a member of it yet.
    /// </summary>
    public class StringLibrary
    {
    }
}
