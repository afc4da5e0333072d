/*
 * Checks how command-line arguments become a config (username, password, a numeric type mapped to
 * an APItype, and a herd list split on commas), and that the client builder rejects a type it
 * cannot read.
 */
using System.Threading.Tasks;
using Loadwebapi;
using Xunit;

namespace Loadwebapi.Tests
{
    public class ConfigArgsTests
    {
        [Fact]
        public async Task Arguments_give_username_password_type_and_herds()
        {
            var herds = await AbstractDDWClientConfigBuilder.Create(new[] { "alice", "secret", "3", "101,102" });
            Assert.IsType<DDWClientConfigArgs>(herds);
            Assert.Equal("alice", herds._username);
            Assert.Equal("secret", herds._password);
            Assert.Equal(APItype.herd, herds._select);
            Assert.Equal(new[] { "101", "102" }, herds._herds);

            Assert.Equal(APItype.gpluse, (await AbstractDDWClientConfigBuilder.Create(new[] { "alice", "secret", "1" }))._select);

            // A non-numeric type such as "herds" still yields a config, but the client builder is
            // expected to return null for it.
            var unknown = await AbstractDDWClientConfigBuilder.Create(new[] { "alice", "secret", "herds" });
            Assert.Null(AbstractDDWClientBuilder.Create(unknown));
        }
    }
}
