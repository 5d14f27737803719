using System.Configuration;
using Xunit;

namespace LandaTo.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void ConfigIsRead()
        {
            Assert.Equal("http://127.0.0.1:8765/api/{0}", ConfigurationManager.AppSettings["ServiceBaseUri"]);
        }
    }
}
