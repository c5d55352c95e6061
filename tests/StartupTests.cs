/*
 * Tests startup pieces: the version file, composition exports, telemetry on the database versions
 * used, the editor text table, and the framework warning resource. Tests run one at a time because
 * they share the registry and static state.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Xpf.Editors;
using Quest.Tuning.Common.Applications;
using Quest.Tuning.Common.Applications.Services;
using Quest.Tuning.Common.Business;
using Quest.Tuning.SQLSvr.Applications.Common.Services;
using Quest.Tuning.SQLSvr.Applications.Main.Controllers;
using Quest.Tuning.SQLSvr.ConnectionPoolWrapper;
using Quest.Tuning.SQLSvr.Presentation.Main;
using Xunit;

// The tests share the registry and static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartFindsTheVersionFileAndEachContractOnce()
        {
            Assert.True(File.Exists(TBaseCommon.GetSideBySideVersionFilename()));

            // Assert.Single fails on zero matches and on duplicates, so each of the four contracts
            // must be exported exactly once in the assembly that holds ApplicationController.
            AssemblyCatalog lvCatalog = new AssemblyCatalog(typeof(ApplicationController).Assembly);
            foreach (System.Type lvContract in new[] { typeof(ApplicationController), typeof(IShellService), typeof(IHelpExecuter), typeof(IWpfLogMessageService) })
            {
                Assert.Single(lvCatalog.Parts.SelectMany(aPart => aPart.ExportDefinitions),
                    aExport => aExport.ContractName == AttributedModelServices.GetContractName(lvContract));
            }
        }

        [Fact]
        public void TelemetryGivesEachMajorVersionOnceAndDescribesTheLastPair()
        {
            // The usage table is static, so it is cleared to keep pairs added by earlier tests out
            // of the results.
            TConnectionManager.ModuleDBVerUsage.Clear();
            TConnectionManager.ModuleDBVerUsage.Add(new ModuleVersionPair("FindSQL", "2008 - SP1"), 2);
            TConnectionManager.ModuleDBVerUsage.Add(new ModuleVersionPair("Tuning", "2008 - SP2"), 1);
            TConnectionManager.ModuleDBVerUsage.Add(new ModuleVersionPair("FindSQL", "2012"), 1);

            // Keys are the part before " - ", so the two 2008 entries give one key, and the keys
            // keep the order in which the versions were added.
            Assert.Equal(new[] { "2008", "2012" }, DotfuscatorRI.GetSQLSvrVersion().Keys);

            DotfuscatorRI.SendSQLSvrVersionDetails();
            // The details describe the last pair added; "2012" has no " - " suffix, so no Full
            // entry is expected.
            Assert.Equal(new Dictionary<string, string> { { "Major", "2012" }, { "FindSQL", "2012" } }, DotfuscatorRI.GetSQLSvrVersionDetails());

            TConnectionManager.ModuleDBVerUsage.Add(new ModuleVersionPair("Tuning", "2014 - RTM"), 1);
            DotfuscatorRI.SendSQLSvrVersionDetails();
            // For "2014 - RTM", the details also carry the full string, and the module name maps
            // to the major version.
            Assert.Equal(new Dictionary<string, string> { { "Major", "2014" }, { "Full", "2014 - RTM" }, { "Tuning", "2014" } }, DotfuscatorRI.GetSQLSvrVersionDetails());

            TConnectionManager.ModuleDBVerUsage.Add(new ModuleVersionPair("", "2016 - RTM"), 1);
            DotfuscatorRI.SendSQLSvrVersionDetails();
            // A pair with an empty module name is expected to give no details at all.
            Assert.Empty(DotfuscatorRI.GetSQLSvrVersionDetails());
        }

        [Fact]
        public void EditorsShowDefaultInAngleBrackets()
        {
            // GetString reads from whichever localizer is Active, so replacing it changes the text
            // every editor gets.
            EditorLocalizer.Active = new QEditorLocalizer();
            Assert.Equal("<Default>", EditorLocalizer.GetString(EditorStringId.ToggleButtonDefaultContent));
        }

        [Fact]
        public void FrameworkWarningIsAFlowDocument()
        {
            XElement lvRoot = XDocument.Parse(rcMain.FrameworkWarningText_ForSQLSvr).Root;
            // The window casts the parsed resource to FlowDocument, so its root must be
            // FlowDocument in the WPF presentation namespace.
            Assert.Equal(XName.Get("FlowDocument", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"), lvRoot.Name);
            Assert.Contains(".NET Framework", lvRoot.Value);
        }
    }
}
