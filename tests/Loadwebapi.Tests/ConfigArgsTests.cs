using Loadwebapi;
using Xunit;

namespace Loadwebapi.Tests
{
    public class ConfigArgsTests
    {
        [Fact]
        public void Arguments_give_username_password_type_and_herds()
        {
            var herds = AbstractDDWClientConfigBuilder.Create(new[] { "alice", "secret", "3", "101,102" }).Result;
            Assert.IsType<DDWClientConfigArgs>(herds);
            Assert.Equal("alice", herds._username);
            Assert.Equal("secret", herds._password);
            Assert.Equal(APItype.herd, herds._select);
            Assert.Equal(new[] { "101", "102" }, herds._herds);

            Assert.Equal(APItype.gpluse, AbstractDDWClientConfigBuilder.Create(new[] { "alice", "secret", "1" }).Result._select);

            var unknown = AbstractDDWClientConfigBuilder.Create(new[] { "alice", "secret", "herds" }).Result;
            Assert.Null(AbstractDDWClientBuilder.Create(unknown));
        }
    }
}
