namespace Core.io
{
    /// <summary>
    /// Holds no state or members besides its empty constructor.
    /// </summary>
    public class ioDXF
    {
        public ioDXF()
        {
        }
    }
}
