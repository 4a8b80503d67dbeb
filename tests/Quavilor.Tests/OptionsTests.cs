/*
 * Checks that options text is stored in a form that does not contain the plain text and comes back
 * unchanged.
 */
using System;
using System.Threading.Tasks;
using Quavilor.Shared.Apps;
using Quavilor.Shared.Apps.ApplicationsOptions;
using Xunit;

namespace Quavilor.Tests
{
    public class OptionsTests : HostTest
    {
        [Fact]
        public async Task Options_are_stored_encrypted_and_read_back()
        {
            var options = new OptionsManager();

            Assert.True(await options.SetOptionsAsync(ApplicationEnum.Tool, "<opts a=\"1\" />"));

            // One set leaves exactly one stored value, and it must not contain opts, so the text
            // is not stored as given.
            var stored = Assert.Single(Storage.Values).Value;
            Assert.DoesNotContain("opts", stored);
            Assert.Equal("<opts a=\"1\" />", await options.GetOptionsAsync(ApplicationEnum.Tool));
        }
    }
}
