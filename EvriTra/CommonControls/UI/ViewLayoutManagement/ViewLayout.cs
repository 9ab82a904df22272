namespace EvriTra.CommonControls.UI.ViewLayoutManagement
{
    /// <summary>
    /// How the items of a list view are laid out.
    /// </summary>
    public enum ViewLayout
    {
        Thumbnails,
        MediumThumbnails,
        Details,
        ExtraLarge,
        Medium,
        Large,
        SmallThumbnail
    }
}
