using GarveDex.Common.Model;

namespace GarveDex.WorkshopDrawings.TextNote;

public class TextNoteText
{
    /// <summary>
    /// "COB_TYPE_GROUP"
    /// В том числе. Пользователь может выбрать любого параметра, который не 
    /// содержит ограничивающих знаков + находится на выбранной категории. 
    /// </summary>
    public DisplayModel Parameter { get; set; } = new();

    /// <summary>
    /// [PARAMETER_VALUE]
    /// </summary>
    public string Text { get; set; }
}
