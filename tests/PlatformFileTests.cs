/*
 * Fills a CommunicationManager's input settings with a module, a patient and six parameters whose
 * contents are a string, a bool, an int, a float, a DropdownInfo and a SliderInfo. It writes them
 * with SerializeInputSettings, then reads the file back both with ReadDataFromFile and with
 * ImportClass. The file lives in a random temporary folder that is deleted in finally, even when
 * an assertion fails.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

public class PlatformFileTests
{
    /// <summary>
    /// Builds a parameter with a French name and an English name ending in " (en)". The fixed
    /// arguments come back as Visibility true, ParamType "type", Suffix "s", Prefix "p" and
    /// IsDirector false.
    /// </summary>
    private static AParameter Param(string french, object content)
    {
        DictionaryStringString names = new DictionaryStringString();
        names.Add("French", french);
        names.Add("English", french + " (en)");
        return new AParameter(names, content, true, "type", "s", "p", false);
    }

    [Fact]
    public void SettingsSurviveAWriteAndReadOfTheFile()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, "Input.json");
        try
        {
            CommunicationManager manager = CommunicationManager.CreateInstance();
            manager.InputSettings.SelectedModule = "Module;2";
            manager.InputSettings.SelectedPatient = "Patient";
            ParameterManager parameters = manager.InputSettings.Settings.SessionParametersManager.ParameterManager;
            parameters.AddParameter("Nom", Param("Nom", "2024-01-01"));
            parameters.AddParameter("Actif", Param("Actif", true));
            parameters.AddParameter("Nombre", Param("Nombre", 3));
            parameters.AddParameter("Taille", Param("Taille", 0.5f));
            parameters.AddParameter("Choix", Param("Choix", new DropdownInfo(1, new List<string> { "A", "B" })));
            parameters.AddParameter("Curseur", Param("Curseur", new SliderInfo(1, 5, 2.5f, true)));
            manager.SerializeInputSettings(path);

            CommunicationSettings read = CommunicationManager.ReadDataFromFile(path);
            CommunicationSettings imported = CommunicationManager.ImportClass(path, typeof(CommunicationSettings), false) as CommunicationSettings;
            // Serializing the imported object gives back the file's text exactly.
            Assert.Equal(File.ReadAllText(path), Newtonsoft.Json.JsonConvert.SerializeObject(imported));
            Assert.Equal("Module;2", read.SelectedModule);
            Assert.Equal("Patient", read.SelectedPatient);
            Dictionary<string, AParameter> back = read.Settings.SessionParametersManager.ParameterManager.Parameters;
            Assert.Equal(6, back.Count);
            AParameter name = back["Nom"];
            Assert.Equal("Nom", name.Name["French"]);
            Assert.Equal("Nom (en)", name.Name["English"]);
            Assert.True(name.Visibility);
            Assert.Equal("type", name.ParamType);
            Assert.Equal("s", name.Suffix);
            Assert.Equal("p", name.Prefix);
            Assert.False(name.IsDirector);
            Assert.Equal("2024-01-01", name.Content);
            Assert.Equal(true, back["Actif"].Content);
            // Contents typed as object come back as JSON's own types: the int as long 3 and the
            // float as double 0.5. The dropdown and the slider come back as JObject rather than
            // their classes.
            Assert.Equal(3L, back["Nombre"].Content);
            Assert.Equal(0.5, back["Taille"].Content);
            Assert.IsType<JObject>(back["Choix"].Content);
            Assert.IsType<JObject>(back["Curseur"].Content);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
