/*
 * Holds one camera resolution as a width, a height and an area, each readable and writable through
 * a property backed by its own field.
 */
namespace CommLibs.Camera
{
    public sealed class CameraSizeObject
    {
        private int _width;
        private int _height;
        private int _area;

        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public int Area
        {
            get { return _area; }
            set { _area = value; }
        }


        /// <summary>
        /// Area is stored as passed in and is not computed from width and height.
        /// </summary>
        public CameraSizeObject(int width, int height, int area)
        {
            Width = width;
            Height = height;
            Area = area;
        }
    }
}
