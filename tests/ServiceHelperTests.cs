/*
 * Checks that ServiceHelper turns both a request the service refuses and a service that cannot be
 * reached into a LogicError result carrying a message, first against the running local drawing
 * service and then while ServiceDown has it stopped.
 */
using LandaTo.Core.Enums;
using LandaTo.Core.Helpers;
using Xunit;

namespace LandaTo.Tests
{
    public class ServiceHelperTests
    {
        [Fact]
        public void RefusalAndUnreachableServiceBecomeLogicErrors()
        {
            TestEnvironment.Use();

            var refused = new ServiceHelper().PostToService("customers/checklicence", new { LicenceCode = "TRY-1" });
            Assert.Equal(OperationResultTypes.LogicError, refused.ResultType);
            Assert.Contains("not valid", refused.ErrorMessage);

            // Both calls run while the server is stopped; disposing the block starts it again, so
            // later tests find it up.
            using (TestEnvironment.ServiceDown())
            {
                var post = new ServiceHelper().PostToService("product/allproducts");
                var get = new ServiceHelper().GetFromService("product/allproducts");
                Assert.Equal(new[] { OperationResultTypes.LogicError, OperationResultTypes.LogicError }, new[] { post.ResultType, get.ResultType });
                Assert.False(string.IsNullOrEmpty(post.ErrorMessage));
            }
        }
    }
}
