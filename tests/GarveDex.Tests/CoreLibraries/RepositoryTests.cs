/*
 * Tests for XML-backed configuration storage. A manager keeps a current configuration, saves it
 * under a new name, saves copies and renames them, and can hand saving to a subscriber through
 * events. Further tests cover a directory repository that skips unreadable files and a stored
 * default name. Every test works in its own temporary folder, removed on dispose. Several build a
 * second manager over the same folder, so what they assert was read back from disk.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using GarveDex.Repository.Common;
using GarveDex.Repository.Configuration;
using GarveDex.Repository.Data.Factory.Implemantations;
using GarveDex.Repository.Data.Factory.Interfaces;
using GarveDex.Repository.Repositories.Implementations;
using Prism.Events;
using Xunit;

namespace GarveDex.Tests.CoreLibraries;

public class TestConfiguration : IXmlConfiguration
{
    public string GUID { get; set; }
    public string ConfigurationName { get; set; }
    public int Value { get; set; }
}

public class RepositoryTests : System.IDisposable
{
    /// <summary>
    /// A new GUID per test instance means no two instances share files.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "corelibs-" + System.Guid.NewGuid());

    public void Dispose()
    {
        if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
    }

    /// <summary>
    /// Supplies the starting configuration when the folder holds none; it carries the non-savable
    /// GUID, which a real save is expected to replace.
    /// </summary>
    private class DefaultFactory : IFactory<List<TestConfiguration>>
    {
        public List<TestConfiguration> Construct() => new List<TestConfiguration>
        {
            new TestConfiguration { GUID = RepositoryManager<TestConfiguration>.NonSavableConfigurationGuid, ConfigurationName = "Default" }
        };
    }

    /// <summary>
    /// Wires one manager over the test folder: the same directory repository feeds the
    /// current-repository provider and serves as the store, and Initialize runs before the manager
    /// is returned.
    /// </summary>
    private RepositoryManager<TestConfiguration> Manager(IEventAggregator events, bool useEventForSaving = false)
    {
        var directory = new XmlDirectoryRepository<TestConfiguration>(_folder, new XmlFullReaderFactory<TestConfiguration>());
        var reader = new XmlRepositoryFullReaderFactory<TestConfiguration>();
        var manager = new RepositoryManager<TestConfiguration>(_folder,
            new CurrentRepositoryProvider<TestConfiguration>(directory, new XmlRepositoryFullReaderFactory<CurrentRepository>()),
            new AvailableConfigsProvider<TestConfiguration>(_folder, reader, true),
            new GenericEmptyConfigsChecker<TestConfiguration>(), new DefaultFactory(), directory, reader, events, useEventForSaving);
        manager.Initialize();
        return manager;
    }

    [Fact]
    public void SavedConfigurationIsReadBackAsTheCurrentOne()
    {
        var manager = Manager(new EventAggregator());
        // The starting configuration comes from the factory, so no file backs it yet.
        Assert.Null(manager.CurrentConfig.FileRep);
        manager.CurrentConfig.Item.Value = 7;
        manager.NewName = "Walls";

        manager.ExecuteSaveCommand(null);

        var events = new EventAggregator();
        TestConfiguration changed = null;
        // Subscribed before the second manager is built, so a change raised while it initializes
        // or loads is caught.
        events.GetEvent<RepositoryChangedEvent<TestConfiguration>>().Subscribe(x => changed = x);
        var reopened = Manager(events);
        reopened.Init().Wait();
        Assert.Equal("Walls", reopened.CurrentConfig.Item.ConfigurationName);
        Assert.Equal(7, reopened.CurrentConfig.Item.Value);
        // Saving gave the configuration its own GUID in place of the non-savable one.
        Assert.NotEqual(RepositoryManager<TestConfiguration>.NonSavableConfigurationGuid, reopened.CurrentConfig.Item.GUID);
        Assert.NotNull(reopened.CurrentConfig.FileRep);
        // The event carried the very instance that became current.
        Assert.Same(reopened.CurrentConfig.Item, changed);
    }

    [Fact]
    public void SavingGoesThroughTheWindowThatEditsTheConfiguration()
    {
        var events = new EventAggregator();
        var manager = Manager(events, useEventForSaving: true);
        manager.NewName = "Edited";
        // Stands in for the editing window: when the manager asks for a save, the handler answers
        // with the edited configuration and keeps the current GUID.
        events.GetEvent<RepositorySaveInvokedEvent>().Subscribe(() =>
            events.GetEvent<RepositorySaveEvent<TestConfiguration>>().Publish(
                new TestConfiguration { GUID = manager.CurrentConfig.Item.GUID, ConfigurationName = "Edited", Value = 3 }));

        manager.ExecuteSaveCommand(null);

        Assert.Equal(3, manager.CurrentConfig.Item.Value);
        // The file is named after NewName with an .xml extension.
        Assert.True(File.Exists(Path.Combine(_folder, "Edited.xml")));
    }

    [Fact]
    public void SaveAsKeepsTheOriginalAndRenameReplacesItsFile()
    {
        var manager = Manager(new EventAggregator());
        manager.NewName = "Floors";
        manager.ExecuteSaveCommand(null);
        string firstGuid = manager.CurrentConfig.Item.GUID;

        // Save-as keeps the "Floors" file and adds a copy named "Floors (2)", which becomes
        // current with a new GUID.
        manager.SaveAsCommand.Execute(null);
        Assert.Equal(new[] { "Floors", "Floors (2)" }, manager.AvailableConfigurations.Select(x => x.Item.ConfigurationName).OrderBy(x => x));
        Assert.NotEqual(firstGuid, manager.CurrentConfig.Item.GUID);

        manager.NewName = "Roofs";
        manager.RenameCommand.Execute(null);
        Assert.Equal(new[] { "Floors", "Roofs" }, manager.AvailableConfigurations.Select(x => x.Item.ConfigurationName).OrderBy(x => x));
        // Renaming replaced the copy's file rather than adding a third one.
        Assert.False(File.Exists(Path.Combine(_folder, "Floors (2).xml")));
    }

    private class TestRepository : GenericRepository<TestConfiguration>
    {
        private readonly string _path;
        public TestRepository(string path) : base(true) { _path = path; }
        public override string GetPath() => _path;
    }

    [Fact]
    public void RepositoryPassesOverFilesThatHoldNoConfiguration()
    {
        var repository = new TestRepository(_folder);
        // The folder does not exist yet; loading it yields no configurations rather than failing.
        repository.Init();
        Assert.Empty(repository.Configurations);
        new XmlDirectoryRepository<TestConfiguration>(_folder, new XmlFullReaderFactory<TestConfiguration>())
            .Save(new TestConfiguration { GUID = "1", ConfigurationName = "A", Value = 5 }, "A");
        // Truncated XML: the reload must pass over it and keep only A.
        File.WriteAllText(Path.Combine(_folder, "broken.xml"), "<TestConfiguration><Value>");

        repository.ReLoad();

        DeserializedObjectFromFile<TestConfiguration> loaded = Assert.Single(repository.Configurations);
        Assert.Equal(5, loaded.Item.Value);
        Assert.Equal("A.xml", loaded.FileRep.Name);
    }

    [Fact]
    public void DefaultConfigurationNameIsKeptInTheFolder()
    {
        // Nothing has been persisted in the new folder, so the name starts null; after Persist, a
        // fresh lookup reads the stored name.
        var info = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_folder);
        Assert.Null(info.ConfigurationName);
        info.ConfigurationName = "Standard";
        info.Persist();

        Assert.Equal("Standard", DefaultConfigurationNameProvider.GetDefaultConfigInfo(_folder).ConfigurationName);
    }
}
