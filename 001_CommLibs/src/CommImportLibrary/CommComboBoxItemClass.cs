/*
 * Holds one width and height pair for a combo box, which shows the text from ToString.
 */
namespace CommImportLibrary
{
    public class CommComboBoxItemClass
    {
        private int width;
        private int height;
        public CommComboBoxItemClass(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Gives text such as "640 X 480", with a space on each side of the capital X.
        /// </summary>
        public override string ToString()
        {
            return Width + " X " + Height;
        }
    }
}
