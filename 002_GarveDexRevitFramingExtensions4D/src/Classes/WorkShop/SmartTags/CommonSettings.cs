namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// The settings of a tagging rule that hold for all its views: whether rebar is tagged with multi-rebar
    /// annotations. A change sets the rule's views up again.
    /// </summary>
    public class CommonSettings
    {
        private TaggingRule _taggingRule;
        private bool _tagMultiRebarAnnotation;

        public CommonSettings()
        {
        }

        public CommonSettings(TaggingRule taggingRule)
        {
            _taggingRule = taggingRule;
        }

        public void SetTaggingRule(TaggingRule taggingRule)
        {
            _taggingRule = taggingRule;
        }

        public bool TagMultiRebarAnnotation
        {
            get => _tagMultiRebarAnnotation;
            set
            {
                var changed = _tagMultiRebarAnnotation != value;
                _tagMultiRebarAnnotation = value;
                if (changed && _taggingRule?.TaggingDetails != null)
                {
                    _taggingRule.SetupMultiRebarAnnotation(true);
                }
            }
        }
    }
}
