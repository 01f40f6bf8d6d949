/*
 * Checks the string tables. Constructing CuiResourceUtil with "en-US" sets the culture for the
 * static lookups. Known ids give their English texts, format strings take their argument, and
 * unknown ids give null. Every id literal found in the sources must resolve through
 * CuiResourceUtil.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SollaTro;
using Xunit;

namespace CuiEditor.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void MainWindowButtonsHaveTheirTexts()
        {
            // The instance is discarded; it is built only for its effect on the static GetString
            // calls.
            new CuiResourceUtil("en-US");
            Assert.Equal("OK", CuiResourceUtil.GetString("ID_CUI3555"));
            Assert.Equal("Cancel", CuiResourceUtil.GetString("ID_CUI3556"));
            Assert.Equal("Apply", CuiResourceUtil.GetString("ID_CUI3557"));
            Assert.Equal("Help", CuiResourceUtil.GetString("ID_CUI3736"));
            // These two ids come from separate tables in other utility classes, not from
            // CuiResourceUtil.
            Assert.Equal("Name", ZcUd.DbResourceUtil.GetString("ZcUd_PropName_DisplayName"));
            Assert.Equal("Fade", ZcUd.UiCreatorResUtil.GetString("ID_RB4415"));
        }

        [Fact]
        public void FormatsTakeTheirArgument()
        {
            Assert.Equal("The name \"Tools\" is already in use.",
                string.Format(CuiResourceUtil.GetString("IDS_CUI_NAME_IS_IN_USE"), "Tools"));
            Assert.Equal("Command3", string.Format(CuiResourceUtil.GetString("ID_CUI3734"), 3));
        }

        [Fact]
        public void UnknownIdGivesNull()
        {
            Assert.Null(CuiResourceUtil.GetString("ID_CUI9999"));
            Assert.Null(ZwRibbonControls.RibbonControlResUtil.GetString("ZWRC_OPEN"));
        }

        [Fact]
        public void EveryIdNamedInTheSourcesIsInTheTable()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs parent folders from the test output folder until one holds
            // src/CuiEditor.csproj.
            while (!File.Exists(Path.Combine(dir, "src", "CuiEditor.csproj")))
                dir = Path.GetDirectoryName(dir);
            // Group 1 is a quoted literal with one of five prefixes plus word characters, without
            // the quotes. Distinct checks each id once, and every one must be found by
            // CuiResourceUtil, even ZcUd_ and ID_RB ids.
            var missing = Directory.GetFiles(Path.Combine(dir, "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"((ID_CUI|IDS_CUI_|ID_RB|ZcUd_|IDPC_)\\w*)\"").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().Where(id => CuiResourceUtil.GetString(id) == null);
            Assert.Empty(missing);
        }
    }
}
