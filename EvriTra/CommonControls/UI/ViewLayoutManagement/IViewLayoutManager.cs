namespace EvriTra.CommonControls.UI.ViewLayoutManagement
{
    public interface IViewLayoutManager
    {
        IViewLayoutViewModel ViewLayoutVM { get; set; }

        void SetViewType(ViewLayout viewType);

        /// <summary>
        /// Reports whether the Control key is held, presumably as a modifier for zooming.
        /// </summary>
        bool IsControlDown();

        void ZoomIn();

        void ZoomOut();
    }
}
