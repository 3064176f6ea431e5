namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public enum MainWindowType
    {
        //Do not change defintion or you will break the toolbar
        Framing,

        Opening,

        Details,

        ShopDrawing,

        Other = 99,
    }
}
