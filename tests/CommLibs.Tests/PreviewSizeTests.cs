using CommImportLibrary;
using Xunit;

namespace CommLibs.Tests
{
    // The fit rule that SnapShot's still and preview sizes rest on, and the size text.
    public class PreviewSizeTests
    {
        [Theory]
        [InlineData(1280, 720, 184, 103)]   // wider than the box: the width decides
        [InlineData(640, 480, 170, 128)]    // taller than the box's ratio: the height decides
        [InlineData(160, 120, 160, 120)]    // smaller than the box: never enlarged
        public void SetDateFitsIntoTheBoxKeepingTheRatio(int width, int height, int fitWidth, int fitHeight)
        {
            CommCameraPreviewSizeClass size = new CommCameraPreviewSizeClass(184, 128, width, height);
            size.SetDate();
            Assert.Equal(fitWidth, size.MaxWidth);
            Assert.Equal(fitHeight, size.MaxHeight);
        }

        [Fact]
        public void ComboBoxItemShowsWidthByHeight()
        {
            Assert.Equal("640 X 480", new CommComboBoxItemClass(640, 480).ToString());
        }
    }
}
