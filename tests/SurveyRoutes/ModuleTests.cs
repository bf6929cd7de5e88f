/*
 * Starting the module through the host's ModuleLoader returns false here, and afterwards neither
 * the props text nor any shell command is registered. Loading the same module straight into the
 * container binds its texts, so the number label and group name read in English. Switching
 * IoC.LanguageId to the Russian interface language then changes both the label and the module's
 * display name.
 */
using ERP.MineSoftShell.Common;
using SurveyRoutes;
using SurveyRoutes.UI.Properties;
using Xunit;

namespace Tests.SurveyRoutes
{
    // The module's start by the host.
    [Collection("SurveyRoutes")]
    public class ModuleTests : SurveyRouteTestBase
    {
        [Fact]
        public void HostRefusesTheLicenceAndLoadingTheModuleBindsItsTexts()
        {
            var module = new SurveyRoutesModule();

            Assert.False(ModuleLoader.Start(module)); // the licence server refuses: not loaded, not initialized
            Assert.Null(IoC.Language.Text(SurveyRoutePropsText.NumberId));
            Assert.Empty(IoC.Default.GetAll<IShellCommand>());

            IoC.Default.Load(module);
            Assert.Equal("Number:", IoC.Language.Text(SurveyRoutePropsText.NumberId));
            Assert.Equal("Nodes", module.GroupName);
            IoC.LanguageId = RussianUILanguage.IdValue;
            Assert.Equal("Номер:", IoC.Language.Text(SurveyRoutePropsText.NumberId));
            Assert.Equal("Маршруты обследования ВГСЧ", module.DisplayName);
        }
    }
}
