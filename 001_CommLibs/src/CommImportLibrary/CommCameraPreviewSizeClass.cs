/*
 * Fits an image inside a bounding box while keeping its aspect ratio: the constructor stores the
 * box and image sizes, and SetDate overwrites MaxWidth and MaxHeight with the fitted size.
 */
namespace CommImportLibrary
{
    public class CommCameraPreviewSizeClass
    {
        int maxWidth;
        int maxHeight;
        int imageWidth;
        int imageHeight;

        public CommCameraPreviewSizeClass(int maxWidth, int maxHeight, int imageWidth, int imageHeight)
        {
            this.maxWidth = maxWidth;
            this.maxHeight = maxHeight;
            this.imageWidth = imageWidth;
            this.imageHeight = imageHeight;
        }
        public int MaxWidth
        {
            get { return this.maxWidth; }
        }

        public int MaxHeight
        {
            get { return this.maxHeight; }
        }

        /// <summary>
        /// Divides both image sides by the larger overflow ratio, or by 1 when the image already
        /// fits, so a small image is never enlarged. Example: box 320 x 240 and image 800 x 400
        /// give ratios 2.5 and 1.67, zoom 2.5, result 320 x 160.
        /// </summary>
        public void SetDate()
        {
            float zoomRate;
            float rateWidth = (float)this.imageWidth / (float)maxWidth;
            float rateHeight = (float)this.imageHeight / (float)maxHeight;

            if (rateHeight > 1 || rateWidth > 1)
            {
                if (rateHeight > rateWidth)
                {
                    zoomRate = rateHeight;
                }
                else
                {
                    zoomRate = rateWidth;
                }
            }
            else
            {
                zoomRate = 1f;
            }

            this.maxWidth = (int)(this.imageWidth / zoomRate);
            this.maxHeight = (int)(this.imageHeight / zoomRate);

        }
    }
}
