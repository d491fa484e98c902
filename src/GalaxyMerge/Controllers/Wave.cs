namespace GalaxyMerge.Controllers
{
    /// <summary>
    /// A running wave; Index is the wave number.
    /// </summary>
    public class Wave
    {
        public int Index { get; }

        public Wave(int index)
        {
            Index = index;
        }
    }
}
