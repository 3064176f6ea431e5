/*
 * Lists four orientations of a rebar plane relative to the view.
 */
namespace GarveDex.WorkshopDrawings.Dimensioning.Rebar {
    public enum RebarPlanePossitionFromViewPerspective {
        Horizontal,
        Vertical,
        FrontBack,
        Diagonal
    }
}
