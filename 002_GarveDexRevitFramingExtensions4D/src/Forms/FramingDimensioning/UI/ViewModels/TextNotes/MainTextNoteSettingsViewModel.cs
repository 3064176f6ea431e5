/*
 * Supplies the text-note settings panel with its data. When a configuration changes,
 * ConfigurationChanged takes the new settings wrapper, fills its text note type and tag type lists
 * from the two repositories given to the constructor, and then re-resolves the selected text note
 * type and tag type against those fresh lists. The second class only forwards its model and
 * display flag to the general-settings wrapper base.
 */
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.Common.Model;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes
{
    public class MainTextNoteSettingsViewModel : ViewModelBaseForDetails
    {
        MainTextNoteSettingsWrapper _textNoteSettings;
        IGetRepositoryWithMaybe<DisplayModel> _textNoteTypesRepository;
        IGetRepositoryWithMaybe<DisplayModel> _tagTypeRepository;

        public MainTextNoteSettingsWrapper TextNoteSettings
        {
            get { return _textNoteSettings; }
            // Raising the change lets bindings to the panel pick up a whole new settings wrapper.
            set { _textNoteSettings = value; OnPropertyChanged("TextNoteSettings"); }
        }

        public MainTextNoteSettingsViewModel(IGetRepositoryWithMaybe<DisplayModel> textNoteTypesRepository, IGetRepositoryWithMaybe<DisplayModel> tagTypesRepository)
        {
            _tagTypeRepository = tagTypesRepository;
            _textNoteTypesRepository = textNoteTypesRepository;
            Initialize();
        }

        private void Initialize()
        {
        }

        public void ConfigurationChanged(MainTextNoteSettingsWrapper generalTextNoteSettings)
        {
            TextNoteSettings = generalTextNoteSettings;
            // After the assignment above, TextNoteSettings and generalTextNoteSettings are the
            // same object, so the lists are loaded into the wrapper that was passed in.
            TextNoteSettings.TextNoteSettings.TextNoteTypes = _textNoteTypesRepository.Get();
            TextNoteSettings.TextNoteSettings.TagTypes = _tagTypeRepository.Get();

            // The lists must be filled first: the current selection is passed with the list just
            // loaded, and the returned value replaces the selection.
            generalTextNoteSettings.TextNoteSettings.TextNoteType = LoadDimensionDisplayModels(_textNoteTypesRepository, generalTextNoteSettings.TextNoteSettings.TextNoteTypes, generalTextNoteSettings.TextNoteSettings.TextNoteType);
            generalTextNoteSettings.TextNoteSettings.TagType = LoadDimensionDisplayModels(_tagTypeRepository, generalTextNoteSettings.TextNoteSettings.TagTypes, generalTextNoteSettings.TextNoteSettings.TagType);
        }
    }

    /// <summary>
    /// Adds nothing to the wrapper base; the flag decides how much of the text note settings the
    /// base exposes.
    /// </summary>
    public class TextNoteGeneralSettingsViewModel : TextNoteGeneralSettingsWrapper
    {
        public TextNoteGeneralSettingsViewModel(TextNoteGeneralSettings model, bool displayFullTextNoteSetting) : base(model, displayFullTextNoteSetting)
        {
        }
    }
}
