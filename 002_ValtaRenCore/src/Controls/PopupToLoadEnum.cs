namespace ValtaRen.Core.Controls
{
    /// <summary>
    /// Which popup to load
    /// </summary>
    public enum PopupToLoadEnum
    {
        /// <summary>
        /// Declaration order gives the values 0 and 1. Add new entries at the end so stored values
        /// keep their meaning.
        /// </summary>
        MyRightsPopup,
        ProceduresPopup
    }
}
