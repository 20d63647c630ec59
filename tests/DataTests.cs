/*
 * Checks that DataManager, once Init runs, writes a save file of defaults under
 * Application.persistentDataPath, reads back what was saved, and fills in keys that a partial save
 * lacks. It also checks that TextManager returns UI names from the shipped English text file. Each
 * test gets a fresh engine and its own temporary folder, which Dispose deletes afterwards. The
 * assembly attribute turns off parallel test runs because the engine state and the data path are
 * static and shared by every test.
 */
using System;
using System.IO;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Saved data and language text, through the managers as Main initialises them.
/// </summary>
public class DataTests : IDisposable
{
    /// <summary>
    /// A new GUID per test instance keeps each test's save file apart from the others and from any
    /// real saves.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    public DataTests()
    {
        Engine.Reset();
        Directory.CreateDirectory(_folder);
        // This points the data manager at the temporary folder. It must be set before any
        // DataManager is initialised, because Init reads and writes saves.sav there.
        Application.persistentDataPath = _folder;
    }

    public void Dispose() => Directory.Delete(_folder, true);

    private string SavePath => Path.Combine(_folder, "saves.sav");

    private static DataManager NewDataManager()
    {
        DataManager data = new GameObject("dataManager").AddComponent<DataManager>();
        // Init is called by hand here, and it creates saves.sav with defaults or reads the
        // existing one. The tests read properties only after this step.
        data.Init();
        return data;
    }

    [Fact]
    public void InitWritesDefaultsAndReadsBackWhatWasSaved()
    {
        DataManager data = NewDataManager();
        JSONObject saved = JSONObject.Parse(File.ReadAllText(SavePath));
        Assert.Equal(4, saved.GetNumber("lastCompletedLevelNum"));
        Assert.False(saved.GetBoolean("radio"));
        Assert.Equal("", saved.GetString("keyboardXMLMap"));

        data.LastCompletedLevelNum = 6;
        data.SetCollectableStatus("radio", true);
        data.Save();

        // The second manager starts from the file alone, so these values prove that Save wrote
        // them. Medkit was never set and must still read false.
        DataManager fresh = NewDataManager();
        Assert.Equal(6, fresh.LastCompletedLevelNum);
        Assert.True(fresh.GetCollectableStatus("radio"));
        Assert.False(fresh.GetCollectableStatus("medkit"));
    }

    [Fact]
    public void AKeyMissingFromTheSaveGainsItsDefault()
    {
        // This save holds only two keys, so everything else must come from the defaults. Save then
        // writes those defaults back, and the final check uses sawSpeech as the example.
        File.WriteAllText(SavePath, "{\"lastCompletedLevelNum\": 2, \"radio\": true}");
        DataManager data = NewDataManager();
        Assert.Equal(2, data.LastCompletedLevelNum);
        Assert.True(data.GetCollectableStatus("radio"));
        Assert.False(data.SawSpeech);
        Assert.Equal("en", data.language);
        data.Save();
        Assert.True(JSONObject.Parse(File.ReadAllText(SavePath)).ContainsKey("sawSpeech"));
    }

    [Fact]
    public void LanguageTextComesFromTheShippedFile()
    {
        TextManager text = new GameObject("textManager").AddComponent<TextManager>();
        text.LoadLanguage("en");
        // The file is read from the test's build output directory, so the text file has to be
        // copied there with the build.
        JSONObject file = JSONObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/text/en/text.json")));
        Assert.Equal(file.GetObject("uiNames").GetString("options"), text.GetUIName("options"));
        // This pins the English wording itself, so editing the shipped text fails here even when
        // the lookup is correct.
        Assert.Equal("Options", text.GetUIName("options"));
    }
}
