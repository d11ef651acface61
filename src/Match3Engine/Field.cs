namespace Match3Engine
{
    /// <summary>
    /// Size of the level's grid and the block level standing in each cell (0 for a free cell).
    /// </summary>
    public class Field
    {
        public int width;
        public int height;
        public int[,] blocks;

        public Field(int width, int height)
        {
            this.width = width;
            this.height = height;
            blocks = new int[width, height];
        }
    }
}
