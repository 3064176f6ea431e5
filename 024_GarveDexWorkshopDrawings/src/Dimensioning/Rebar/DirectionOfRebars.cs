/*
 * Lists four rebar directions, including one pointing at the viewer.
 */
namespace GarveDex.WorkshopDrawings.Dimensioning.Rebar {
    public enum DirectionOfRebars {
        Horizontal,
        Vertical,
        Diagonal, // e.i 23 43.5 degrees
        FromViewer
    }
}
