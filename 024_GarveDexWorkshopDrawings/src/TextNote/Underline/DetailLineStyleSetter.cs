using Autodesk.Revit.DB;
using GarveDex.ElementUtils;

namespace GarveDex.WorkshopDrawings.TextNote.Underline
{
    public class DetailLineStyleSetter : IDetailLineStyleSetter
    {
        private readonly Document _doc;
        private List<GraphicsStyle> _lineStyles=null!;

        /// <summary>
        /// To set detail lines styles.
        /// </summary>
        /// <param name="doc"></param>
        public DetailLineStyleSetter(Document doc)
        {
            _doc = doc;
        }

        private List<GraphicsStyle> LineStyles
        {
            get
            {
                if (_lineStyles == null)
                {
                    _lineStyles = GetLineStyles();
                }

                return _lineStyles;
            }
            set => _lineStyles = value;
        }

        private List<GraphicsStyle> GetLineStyles()
        {
            return _doc.GetLineStyles();
        }

        /// <summary>
        /// Takes the styles from the document. You can set any style existing in the document.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lineStyleName"></param>
        public void SetDetailLineStyleIfNeeded(DetailCurve line, string lineStyleName)
        {
            if (line != null)
            {
                
                var ls= LineStyles.Find(x => x.Name == lineStyleName);
                if (ls != null && line.GetLineStyleIds().Contains(ls.Id))
                {
                    line.LineStyle = ls;
                }



            }
        }
    }
}
