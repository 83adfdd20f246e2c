using Xamarin.Forms;

namespace GallaTra
{
    /// <summary>
    /// Theme colours that App.ApplyBackgroundColor sets for the light or dark theme.
    /// </summary>
    public static class AppResources
    {
        public static Color BackgroundColor { get; set; }
        public static Color ClassNameText { get; set; }
        public static Color MenuIconColor { get; set; }
        public static Color MainIconColor { get; set; }
        public static Color GridDetailsBackgroundColor { get; set; }
        public static Color ClassDetailsViewGridColor { get; set; }
    }
}
